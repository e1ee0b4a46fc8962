/*
 * Runs a vehicle showroom. The player steps through the models with left and right buttons, sees
 * either the price or an owned label, and buys or re-selects the shown model. Ownership is kept in
 * PlayerPrefs as "buy_car_" plus the index, money in "player_money", and the chosen index in
 * "select_car" or "select_bike". Create_vehicle spawns the chosen prefab into
 * scr_UI_element.player_vehicles, where slot 1 holds the car and slot 0 the bike. Index 6 is the
 * entry handled as a bike.
 */
using UnityEngine;
using UnityEngine.UI;

public class shop_car : MonoBehaviour {

    /// <summary>
    /// Showroom models. Each model's name is also its prefab name under
    /// Resources/Prefabs/Vehicles/Player_cars, and price_car is indexed the same way.
    /// </summary>
    public GameObject[] car;

    [HideInInspector] public GameObject button_buy;
    [HideInInspector] public GameObject Button_car_left;
    [HideInInspector] public GameObject Button_car_right;

    public int[] price_car;

    int player_money;
    /// <summary>
    /// Owned flag of the shown model, refreshed by Update. buy_car uses it to decide between buying
    /// and re-selecting.
    /// </summary>
    int buy_car_load;

    /// <summary>
    /// The index Update last refreshed for. When it differs from id_select_car, the display is
    /// redrawn.
    /// </summary>
    int id_select_car_temp;
    int id_select_car;

    float player_money_temp;

    public Text text_price_car;
    /// <summary>
    /// Index 0 is the prefix placed before the price. Index 1 is shown instead of the price for an
    /// owned model.
    /// </summary>
    [HideInInspector] public string[] loc_names = new string[2];

    [HideInInspector] public Transform point_newCar;
    [HideInInspector] public Transform point_newBike;
    [HideInInspector]public Transform point_old_vehicle;

    AudioSource audio_no_money;

    [HideInInspector] public UI_element scr_UI_element;

    void Start () {
        audio_no_money = GetComponent<AudioSource>();
        // 99 differs from the starting index 0, so the first Update draws the display.
        id_select_car_temp = 99;

        player_money = PlayerPrefs.GetInt("player_money");
        player_money_temp = player_money;
	}

	void Update () {

	    // Refreshes only when the selection changes. It also reloads the money, so a purchase made
	    // elsewhere is picked up.
	    if (id_select_car_temp != id_select_car)
	    {
            buy_car_load = PlayerPrefs.GetInt("buy_car_" + id_select_car);

            player_money = PlayerPrefs.GetInt("player_money");

            // The arrows hide at the ends: index 0 has no left button, and the last index has no
            // right button.
            Button_car_left.SetActive(id_select_car <= 0 ? false : true);
            Button_car_right.SetActive(id_select_car >= car.Length - 1 ? false : true);

            if (buy_car_load == 0)
            {
                text_price_car.text = loc_names[0] + " $" + price_car[id_select_car];
            }
            else {
                text_price_car.text = loc_names[1];
            }
            
            for (int i = 0; i < car.Length; i++)
            {
                car[i].SetActive(false);
            }

            car[id_select_car].SetActive(true);

            id_select_car_temp = id_select_car;
        }

        
	}

    /// <summary>
    /// Button 0 steps forward and button 1 steps back. Both stop at the ends instead of wrapping.
    /// </summary>
    public void select_car(int id_button) {
        if (id_button == 0 & id_select_car < car.Length - 1)
        {
            id_select_car++;
        }

        if (id_button == 1 & id_select_car >0)
        {
            id_select_car--;
        }


    }

    /// <summary>
    /// The money and owned flag used here are the values Update cached for the shown model.
    /// </summary>
    public void buy_car() {

        if (buy_car_load == 0)
        {
            if (player_money >= price_car[id_select_car])
            {

                player_money -= price_car[id_select_car];

                PlayerPrefs.SetInt("player_money", player_money);
                PlayerPrefs.SetInt("buy_car_" + id_select_car, 1);

                Create_vehicle();

                // After Update's refresh, id_select_car_temp equals id_select_car, so this tests
                // whether the shown model is index 6, the bike.
                if (id_select_car_temp != 6)
                {
                    PlayerPrefs.SetInt("select_car", id_select_car);
                    PlayerPrefs.SetInt("buy_car", 1);
                    PlayerPrefs.SetString("id_complete_aim", "0401");

                    // player_vehicles[1] holds the car that Create_vehicle has just placed there,
                    // so its fuel key is set to 1.0.
                    if (scr_UI_element.player_vehicles[1])
                    {
                        CarComponents carComponents = scr_UI_element.player_vehicles[1].GetComponent<CarComponents>();

                        if (carComponents)
                        {
                            PlayerPrefs.SetFloat(carComponents.fuel_data.fuel_pp_key, 1.0f);
                        }
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("select_bike", id_select_car);
                    PlayerPrefs.SetInt("buy_bike", 1);
                    PlayerPrefs.SetString("id_complete_aim", "0402");
                }


                // Forces the next Update to redraw, which now shows loc_names[1] for the bought
                // model.
                id_select_car_temp = 99;
            }
            else {
                scr_UI_element.Not_enough_player_money();
            }
        }
        else {
            // An owned model is spawned again and made the saved selection, without charging.
            Create_vehicle();

            if (id_select_car_temp != 6)
            {
                PlayerPrefs.SetInt("select_car", id_select_car);
            }
            else
            {
                PlayerPrefs.SetInt("select_bike", id_select_car);
            }
        }
    }

    public void Create_vehicle()
    {
        Transform point_newVehicle;
        // Index 6 spawns at the bike point; every other index spawns at the car point.
        if (id_select_car == 6)
        {
            point_newVehicle = point_newBike;
        }
        else
        {
            point_newVehicle = point_newCar;
        }
        GameObject p_newVehicle = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + car[id_select_car].name), point_newVehicle.position, point_newVehicle.rotation) as GameObject;

        CarComponents carComponents = p_newVehicle.GetComponent<CarComponents>();
        BikeComponents bikeComponents = p_newVehicle.GetComponent<BikeComponents>();

        // The new vehicle's component decides the slot. A car replaces slot 1 and moves the bike
        // to point_old_vehicle. A bike replaces slot 0 and moves any car to point_old_vehicle.
        if (carComponents)
        {
            Destroy(scr_UI_element.player_vehicles[1]);
            scr_UI_element.player_vehicles[1] = p_newVehicle;
            // The car's material is handed to the UI script's day-time material slot 0.
            scr_UI_element.materials_day_time[0] = carComponents.material_car ;
            scr_UI_element.player_vehicles[0].transform.position = point_old_vehicle.position;
            scr_UI_element.player_vehicles[0].transform.rotation = point_old_vehicle.rotation;
        }else if (bikeComponents)
        {
            if (scr_UI_element.player_vehicles[1])
            {
                scr_UI_element.player_vehicles[1].transform.position = point_old_vehicle.position;
                scr_UI_element.player_vehicles[1].transform.rotation = point_old_vehicle.rotation;
            }
            Destroy(scr_UI_element.player_vehicles[0]);
            scr_UI_element.player_vehicles[0] = p_newVehicle;
        }

    }
}
