/*
 * Spawns the player's saved car and bike when the scene starts, and runs a garage for swapping
 * them with other owned models. Positions in name_all_cars match the showroom's PlayerPrefs keys,
 * while id_select_car indexes the owned-car list and id_select_bike indexes name_all_bikes.
 * Entering the trigger opens the door and rebuilds the owned list. Within one unit, the next
 * buttons appear. A press changes an index; Update spots the change against the *_t copy, saves
 * the choice and starts spawn_car. After 3.5 s, spawn_car spawns the new vehicle and parks the
 * other one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class garage : MonoBehaviour {

    float player_dist;

    /// <summary>
    /// Index last acted on. Update compares it with id_select_car to detect a button press.
    /// </summary>
    int id_select_car_t;
    int id_select_car;
    int id_select_bike_t;
    int id_select_bike;

    /// <summary>
    /// Set by either next button and cleared by close_col. While set, Update acts on a changed
    /// index and hides the buttons.
    /// </summary>
    bool select_car_b;
    bool select_bike_b;
    /// <summary>
    /// Set on trigger entry once a bike has been bought; it enables the bike button.
    /// </summary>
    bool isCan_select_bike_b;

	public GameObject button_next_car;
    public GameObject button_next_bike;

    public GameObject point_spawn_cars;
    public GameObject point_spawn_cars2;
    public GameObject collider_stop;
    public GameObject Enter_Circle;

    /// <summary>
    /// Full list of vehicle prefab names, bikes included. Positions match the "buy_car_" keys.
    /// </summary>
    public string[] name_all_cars;
    public string[] name_all_bikes;
    /// <summary>
    /// Owned cars in name_all_cars order, with bikes excluded. Rebuilt by Creating_list_avail_cars.
    /// </summary>
    List<string> name_avail_cars;

    UI_element scr_UI_element;
    GameUI scr_GameUI;
    DriveVehicle scr_DriveVehicle;

    public Localization_module[] localization_modules;

    Transform player;

    public Animator anim_garage;

    /// <summary>
    /// Handle of the pending close_col, which the select methods stop.
    /// </summary>
    Coroutine t_cor_close_col;

	void Start () {

        for (int i = 0; i < localization_modules.Length; i++)
        {
            localization_modules[i].Initialization();
        }

        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_GameUI = Camera.main.GetComponent<GameUI>();

        Creating_list_avail_cars();

        gta_start gta_start_ = scr_UI_element.GetComponent<gta_start>();

        // GetInt returns 0 for a missing key, so this block seeds the selections when
        // "select_bike" is 0. Index 6 becomes the bike if it is owned; otherwise 12 is stored.
        if (PlayerPrefs.GetInt("select_bike") == 0)
        {
            if (PlayerPrefs.GetInt("buy_car_" + 6) == 1)
            {
                PlayerPrefs.SetInt("buy_bike", 1);
                PlayerPrefs.SetInt("select_bike", 6);
            }
            else
            {
                PlayerPrefs.SetInt("select_bike", 12);
            }

            // The first owned car becomes the saved selection. Example: with name_all_cars [A, B,
            // C] and only C owned, the list is [C] and select_car becomes 2.
            if (name_avail_cars.Count > 0)
            {
                int id_temp = 0;

                for (int i = 0; i < name_all_cars.Length; i++)
                {
                    if (name_avail_cars[0] == name_all_cars[i])
                    {
                        id_temp = i;
                        break;
                    }
                }

                PlayerPrefs.SetInt("select_car", id_temp);
            }
        }

        // This is a full name_all_cars index here; it is converted to an owned-list index further
        // down.
        id_select_car = PlayerPrefs.GetInt("select_car");

        if (PlayerPrefs.GetInt("buy_car") == 1)
        {
            GameObject p_car = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + name_all_cars[id_select_car]), point_spawn_cars.transform.position, point_spawn_cars.transform.rotation) as GameObject;
            scr_UI_element.player_vehicles[1] = p_car;
            scr_UI_element.materials_day_time[0] = p_car.GetComponent<CarComponents>().material_car;

            // With "b_house" at 0, the vehicles are moved to a start point. Random.Range on ints
            // excludes the upper bound, so id_start lies in 0 to start_points.Length − 1, and
            // start_points_car and start_points_scooter need at least that many entries. id_start
            // is picked once, so the car and bike share the same start index.
            if (PlayerPrefs.GetInt("b_house") == 0)
            {
                if (gta_start_.id_start == -1)
                {
                    gta_start_.id_start = Random.Range(0, gta_start_.start_points.Length);
                }

                p_car.transform.position = gta_start_.start_points_car[gta_start_.id_start].position;
                p_car.transform.rotation = gta_start_.start_points_car[gta_start_.id_start].rotation;
            }
        }

        // Maps the full index to its position in the owned list. Example: owned [A, C] with
        // select_car pointing at C gives id_select_car 1. If the name is not in the list, the full
        // index is kept.
        for (int i = 0; i < name_avail_cars.Count; i++)
        {
            if (name_all_cars[id_select_car] == name_avail_cars[i])
            {
                id_select_car = i;
                break;
            }
        }

        id_select_car_t = id_select_car;


        id_select_bike = PlayerPrefs.GetInt("select_bike");

        // The bike is spawned at point_spawn_cars2 whether or not "buy_bike" is set, and it
        // replaces any vehicle already in slot 0.
        GameObject p_car2 = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + name_all_cars[id_select_bike]), point_spawn_cars2.transform.position, point_spawn_cars2.transform.rotation) as GameObject;
        if (scr_UI_element.player_vehicles[0])
        {
            Destroy(scr_UI_element.player_vehicles[0]);
        }
        scr_UI_element.player_vehicles[0] = p_car2;
        

        if (PlayerPrefs.GetInt("b_house") == 0)
        {
            if (gta_start_.id_start == -1)
            {
                gta_start_.id_start = Random.Range(0, gta_start_.start_points.Length);
            }

            p_car2.transform.position = gta_start_.start_points_scooter[gta_start_.id_start].position;
            p_car2.transform.rotation = gta_start_.start_points_scooter[gta_start_.id_start].rotation;
        }

        // Maps the full index to its position in name_all_bikes. If the name is not found, the
        // index stays unchanged.
        for (int i = 0; i < name_all_bikes.Length; i++)
        {
            if (name_all_cars[id_select_bike] == name_all_bikes[i])
            {
                id_select_bike = i;
                break;
            }
        }

        id_select_bike_t = id_select_bike;
	}

	void Update () {

		// player is set by a trigger entry and cleared again when the player moves more than 10
		// units away.
		if(player != null) {
			player_dist = Vector3.Distance(transform.position, player.position);
			
			// Walking away closes the door, blocks the entrance with collider_stop, and clears
			// player so the next trigger entry is accepted.
			if(player_dist > 10.0f ) {
				collider_stop.SetActive(true);
				anim_garage.Play("close_door");
				player = null;
			}
			
			if(player_dist < 1.0f ) {

                // The car button needs at least two owned cars and no swap in progress.
                if (name_avail_cars.Count > 1)
                {
                    if (!select_car_b)
                    {
                        button_next_car.SetActive(true);
                    }
                    else
                    {
                        if (button_next_car.activeSelf)
                        {
                            button_next_car.SetActive(false);
                        }
                    }
                }

                if (isCan_select_bike_b)
                {
                    if (!select_bike_b)
                    {
                        button_next_bike.SetActive(true);
                    }
                    else
                    {
                        if (button_next_bike.activeSelf)
                        {
                            button_next_bike.SetActive(false);
                        }
                    }
                }

                if (Enter_Circle.activeSelf)
                {
                    Enter_Circle.SetActive(false);
                }
			} else {

                if (button_next_car.activeSelf)
                {
                    button_next_car.SetActive(false);
                }

                if (button_next_bike.activeSelf)
                {
                    button_next_bike.SetActive(false);
                }

                if (!Enter_Circle.activeSelf)
                {
                    Enter_Circle.SetActive(true);
                }
			}

            // A next button changed the index since the last check. collider_stop blocks the
            // garage while the swap runs.
            if (id_select_car_t != id_select_car)
            {
                collider_stop.SetActive(true);

                // The owned-list index is converted back to the full index for the PlayerPrefs key
                // and the prefab name. If the name is not found, 0 is used.
                if (select_car_b)
                {
                    anim_garage.Play("close_door");

                    int id_temp = 0;

                    for (int i = 0; i < name_all_cars.Length; i++)
                    {
                        if (name_avail_cars[id_select_car] == name_all_cars[i])
                        {
                            id_temp = i;
                            break;
                        }
                    }

                    PlayerPrefs.SetInt("select_car", id_temp);

                    StartCoroutine(spawn_car(3.5f, id_temp));
                }

                id_select_car_t = id_select_car;
            }

            if (id_select_bike_t != id_select_bike)
            {
                collider_stop.SetActive(true);

                // Same as for the car, but mapping from name_all_bikes and saving "select_bike".
                if (select_bike_b)
                {
                    anim_garage.Play("close_door");

                    int id_temp = 0;

                    for (int i = 0; i < name_all_cars.Length; i++)
                    {
                        if (name_all_bikes[id_select_bike] == name_all_cars[i])
                        {
                            id_temp = i;
                            break;
                        }
                    }

                    PlayerPrefs.SetInt("select_bike", id_temp);

                    StartCoroutine(spawn_car(3.5f, id_temp));
                }

                id_select_bike_t = id_select_bike;
            }
		}
	}

    /// <summary>
    /// Cars and bikes both appear at point_spawn_cars, and the vehicle not replaced is moved to
    /// point_spawn_cars2. A car replaces slot 1 and a bike replaces slot 0, the same slot layout
    /// shop_car uses.
    /// </summary>
    IEnumerator spawn_car(float timer, int _id_select_car) {

		yield return new WaitForSeconds(timer);

        GameObject temp_inst = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + name_all_cars[_id_select_car]), point_spawn_cars.transform.position, point_spawn_cars.transform.rotation) as GameObject;

        // The select methods disabled driving; it comes back once the new vehicle exists.
        scr_DriveVehicle.CanDrive(true);

        CarComponents carComponents = temp_inst.GetComponent<CarComponents>();
        BikeComponents bikeComponents = temp_inst.GetComponent<BikeComponents>();

        if (carComponents)
        {
            Destroy(scr_UI_element.player_vehicles[1]);
            scr_UI_element.player_vehicles[0].transform.position = point_spawn_cars2.transform.position;
            scr_UI_element.player_vehicles[0].transform.rotation = point_spawn_cars2.transform.rotation;
            scr_UI_element.player_vehicles[1] = temp_inst;
            scr_UI_element.materials_day_time[0] = carComponents.material_car;
        }
        else if (bikeComponents)
        {
            Destroy(scr_UI_element.player_vehicles[0]);
            scr_UI_element.player_vehicles[1].transform.position = point_spawn_cars2.transform.position;
            scr_UI_element.player_vehicles[1].transform.rotation = point_spawn_cars2.transform.rotation;
            scr_UI_element.player_vehicles[0] = temp_inst;
        }

        // The door reopens now. close_col then removes collider_stop and clears the flags 2.5 s
        // later, after which the buttons can show again.
        t_cor_close_col = StartCoroutine("close_col");

        if (select_car_b | select_bike_b)
        {
            anim_garage.Play("open_door");
        }

        scr_GameUI.isHide_Controls = false;
	}

	/// <summary>
	/// Lifts collider_stop and ends selection mode 2.5 s after a trigger entry or a finished spawn.
	/// </summary>
	IEnumerator close_col() {
		yield return new WaitForSeconds(2.5f);
		collider_stop.SetActive(false);
		
        select_car_b = false;
        select_bike_b = false;

	}

	void OnTriggerEnter(Collider col) {
		// The player == null guard ignores re-entries until the player has walked away.
		if(col.tag == "Player" & player == null) {
			player = col.transform;
			
			if (!scr_DriveVehicle) {
				// The DriveVehicle is looked up once and reused by the select methods and
				// spawn_car.
				scr_DriveVehicle = player.GetComponent<DriveVehicle>();
			}

            t_cor_close_col = StartCoroutine(close_col());

			anim_garage.Play("open_door");

            select_car_b = false;
            select_bike_b = false;

            if (PlayerPrefs.GetInt("buy_bike") > 0)
            {
                isCan_select_bike_b = true;
            }

            // Rebuilt on each entry so that cars bought since the last visit are offered.
            Creating_list_avail_cars();
		}

        // A vehicle entering counts as the player arriving; the player transform comes from
        // scr_UI_element.
        if (col.tag == "Vehicle" & player == null)
        {

            if (!player)
            {
                player = scr_UI_element.player.transform;
            }

            if (!scr_DriveVehicle)
            {
                scr_DriveVehicle = player.GetComponent<DriveVehicle>();
            }

            anim_garage.Play("open_door");

            t_cor_close_col = StartCoroutine(close_col());

            select_car_b = false;
            select_bike_b = false;

            if (PlayerPrefs.GetInt("buy_bike") > 0)
            {
                isCan_select_bike_b = true;
            }

            Creating_list_avail_cars();
        }
	}


    /// <summary>
    /// Cycles through owned cars, wrapping to the first. Example: with three owned cars, index 2
    /// goes to 0. Both flags are set so Update acts on the change, and driving and controls stay
    /// off until spawn_car finishes.
    /// </summary>
    public void select_car()
    {
        if (id_select_car < name_avail_cars.Count - 1)
        {
            id_select_car++;
        }
        else
        {
            id_select_car = 0;
        }

        scr_DriveVehicle.CanDrive(false);

        // Stops the pending close_col so it cannot lift collider_stop or clear the flags during
        // the swap. t_cor_close_col is set by OnTriggerEnter, which also sets the player needed
        // for the buttons to appear.
        StopCoroutine(t_cor_close_col);

        select_car_b = true;
        select_bike_b = true;

        scr_GameUI.isHide_Controls = true;
    }

    /// <summary>
    /// Cycles through name_all_bikes the same way, wrapping to the first.
    /// </summary>
    public void select_bike()
    {
        if (id_select_bike < name_all_bikes.Length - 1)
        {
            id_select_bike++;
        }
        else
        {
            id_select_bike = 0;
        }

        scr_DriveVehicle.CanDrive(false);

        StopCoroutine(t_cor_close_col);

        select_car_b = true;
        select_bike_b = true;

        scr_GameUI.isHide_Controls = true;
    }

    /// <summary>
    /// Collects owned cars, skipping any name equal to name_all_bikes[0] or name_all_bikes[1], so
    /// name_all_bikes needs at least two entries. Example: name_all_cars [A, B, Bike1] and bikes
    /// [Bike1, Bike2], with indexes 0 and 2 owned, give [A].
    /// </summary>
    void Creating_list_avail_cars()
    {
        name_avail_cars = new List<string>();

        for (int i = 0; i < name_all_cars.Length; i++)
        {
            if ((name_all_cars[i] != name_all_bikes[0]) & (name_all_cars[i] != name_all_bikes[1]) & PlayerPrefs.GetInt("buy_car_" + i) == 1)
            {
                name_avail_cars.Add(name_all_cars[i]);
            }
        }
    }
}
