/*
 * Refuels the player's vehicle. Take_Message receives the arriving object: for a car, it hands the
 * first four wheel-collider transforms to the parking manager and starts parking checks.
 * Take_additional_Message chooses which pointer and parking place are used. Each frame Update
 * polls the parking manager; once parked, the car is stopped and the panel opens through
 * Transform_UI(true), which calls Calculate_costs. Button_event spends "player_money" and adds
 * fuel to the saved 0–1 fraction stored under the dashboard's fuel key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gas_Station : MonoBehaviour 
{
	public float cost_1_Lit;
	public Slider[] sliders;
	public Transform[] pointers;
	public GameObject[] parking_places;
	public Parking_manager scr_parking_manager;
	bool isParking;
	/// <summary>
	/// Index into both pointers and parking_places, set by Take_additional_Message before parking
	/// is checked.
	/// </summary>
	int id_ponter;
	public Transform ui_panel;
	Transform vehicle;
	RCCCarControllerV2 car_controller;
	UI_element scr_UI_element;
	GameUI scr_GameUI;
	public Text[] text_cost;
	public Text[] text_cost_mobile;
	public Text text_litrs, text_litrs_mobile;
	public Text text_tank_full, text_tank_full_mobile;
	public GameObject panel_content, panel_content_mobile;
	public Localization_module[] localization_modules;

	/// <summary>
	/// Surcharge added to every non-zero cost; Calculate_costs sets it to 10 while the phone-calls
	/// panel is active and to 0 otherwise.
	/// </summary>
	int add_cost;
	/// <summary>
	/// Index 0 is a full tank, 1 is half the missing fuel, and 2 is the slider amount, matching
	/// Button_event's ids.
	/// </summary>
	int[] add_fuel = new int[3];
	int[] cost = new int[3];

	void Start () 
	{
		for (int i = 0; i < localization_modules.Length; i++) 
		{
			localization_modules [i].Initialization ();
		}
		if (!scr_UI_element) {
			scr_UI_element = Camera.main.GetComponent<UI_element> ();
		}
		if (!scr_GameUI) {
			scr_GameUI = Camera.main.GetComponent<GameUI> ();
		}
	}
	
	void Update () 
	{
		if (isParking) {
			// A false result from Update_parking counts as parked: the car's control is taken
			// away, controls are hidden and the fuel panel opens.
			if (!scr_parking_manager.Update_parking ()) {
				isParking = false;
				parking_places [id_ponter].SetActive (false);
				car_controller.canControl = false;
				scr_GameUI.isHide_Controls = true;
				if (car_controller) {
					car_controller.KillOrStartEngine ();
				}
				Transform_UI (true);
			}
			// Compares squared distances to avoid a square root; driving more than 25 units from
			// the pointer cancels parking and shows the pointer again.
			if ((pointers [id_ponter].position - vehicle.position).sqrMagnitude > 25 * 25) {
				pointers [id_ponter].gameObject.SetActive (true);
				parking_places [id_ponter].SetActive (false);
				isParking = false;
				scr_parking_manager.Hide_parking_panel ();
			}
		}
	}
		
	public void Take_Message(GameObject other)
	{
		CarComponents scr_Car = other.GetComponent <CarComponents> ();
		BikeComponents scr_Bike = other.GetComponent <BikeComponents> ();
		if (scr_Car) {
			vehicle = scr_Car.transform;
			// Exactly four transforms are passed on, so allWheelColliders needs at least four
			// entries.
			Transform[] car_rays = new Transform[4];
			car_controller = vehicle.GetComponent<RCCCarControllerV2> ();
			for (int i = 0; i < car_rays.Length; i++) {
				car_rays [i] = car_controller.allWheelColliders [i].transform;
			}
			scr_parking_manager.SetRayPoints (car_rays);
			// Only cars start the parking check; for a bike, only vehicle is recorded.
			isParking = true;
		} else if (scr_Bike) {
			vehicle = scr_Bike.transform;
		}
	}
	public void Take_additional_Message(int _id_pointer)
	{		
		id_ponter = _id_pointer;
		parking_places [id_ponter].SetActive (true);
	}
	public void Transform_UI(bool isTransform_To_Canvas)
	{
		if (isTransform_To_Canvas) {
			ui_panel.SetParent (scr_UI_element.text_player_money.transform.parent);
			ui_panel.transform.SetSiblingIndex (0);
			ui_panel.localScale = new Vector3 (1, 1, 1);
			ui_panel.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
			ui_panel.gameObject.SetActive (true);
			Calculate_costs ();
		} else {
			ui_panel.gameObject.SetActive (false);
			ui_panel.SetParent (transform);
			scr_GameUI.isHide_Controls = false;
			if (car_controller) {
				car_controller.canControl = true;
			}
			pointers [id_ponter].gameObject.SetActive (true);
		}
	}
		
	//-1 выход из панели, 0 заправить полностью, 1 залить половину, 2 залить количество по ползунку
	public void Button_event(int id_button)
	{
		// If the panel is open, -1 closes it; otherwise it restores the controls and opens the big
		// map.
		if (id_button == -1) {
			if (ui_panel.gameObject.activeSelf) 
			{
				Transform_UI (false);
			} else 
			{
				scr_GameUI.isHide_Controls = false;
				if (car_controller) {
					car_controller.canControl = true;
				}
				scr_GameUI.Button_ShowBigMap ();
			}
		} 
		else if(id_button >= 0)
		{
			// A zero amount (a full tank, or a slider at 0) does nothing.
			if (add_fuel [id_button] != 0) { 
				if (PlayerPrefs.GetInt ("player_money") >= cost [id_button]) {
					PlayerPrefs.SetInt ("player_money", PlayerPrefs.GetInt ("player_money") - cost [id_button]);
					// For example, with fuel_max_value 60, buying 30 units adds 0.5; a saved value
					// of 0.7 becomes 1.2 and is stored as 1.
					float t_fuel = PlayerPrefs.GetFloat (scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_pp_key) + Mathf.InverseLerp (0, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, add_fuel [id_button]);
					PlayerPrefs.SetFloat (scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_pp_key, t_fuel > 1 ? 1 : t_fuel);
					scr_UI_element.anim_image_warp.Play ("Location_black_long");
					scr_GameUI.scr_RCCDashboardInputs.Set_fuel_data (null);
					print ("t_fuel = " + t_fuel + "   all_fuel = " + PlayerPrefs.GetFloat (scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_pp_key));
					Button_event (-1);
				} else {
					scr_UI_element.Not_enough_player_money();
				}
			}
		}
	}
	public void Calculate_cost_slider(int id_slider)
	{
		// The slider value is truncated. For example, 12.7 gives 12 units, and with cost_1_Lit 1.5
		// that costs 18 plus add_cost. A zero cost stays zero, so no surcharge applies when
		// nothing is bought. Both sliders share slot 2, so the last slider moved decides.
		add_fuel [2] = (int)sliders [id_slider].value;
		cost [2] = Mathf.RoundToInt (add_fuel [2] * cost_1_Lit);
		cost [2] = cost [2] == 0 ? 0 : cost [2] + add_cost;
		if (id_slider == 0) {
			text_litrs.text = "" + add_fuel [2];
			text_cost [2].text = cost [2]+"$";
		}
		if (id_slider == 1) {
			text_litrs_mobile.text = "" + add_fuel [2];
			text_cost_mobile [2].text = cost [2]+"$";
		}
	}
	public void Calculate_costs()
	{
		// While the phone-calls panel is active, the fuel panel is closed and the surcharge is
		// set, but the costs below are still computed.
		if (scr_GameUI.panels.phone_calls.activeInHierarchy) 
		{
			Transform_UI (false);
			add_cost = 10;
		} 
		else 
		{
			add_cost = 0;
		}
		// Missing fuel is max − max × fuel_current. For example, max 60 and current 0.25 give 45
		// units; half is 22.5, which Mathf.RoundToInt rounds to the even 22. With cost_1_Lit 2 the
		// costs are 90 and 44, plus add_cost.
		add_fuel [0] = Mathf.RoundToInt (scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value - Mathf.Lerp (0, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, RCCDashboardInputs.fuel_current));
		cost [0] = Mathf.RoundToInt (add_fuel [0] *cost_1_Lit)+add_cost;
		add_fuel [1] = Mathf.RoundToInt ((scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value - Mathf.Lerp (0, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, RCCDashboardInputs.fuel_current)) * 0.5f);
		cost [1] = Mathf.RoundToInt (add_fuel [1] *cost_1_Lit)+add_cost;
		text_cost [0].text = "" + cost [0];
		text_cost [1].text = "" + cost [1];
		text_cost_mobile [0].text = "" +cost [0];
		text_cost_mobile [1].text = "" +cost [1];

		// Builds the labels from phrase modules 1, 3, 4, 7 and 8, so localization_modules needs at
		// least nine entries.
		localization_modules [3].text_target [0].text = localization_modules [3].name + " " + add_fuel [0] + " " + localization_modules [1].name;
		localization_modules [3].text_target [1].text = localization_modules [7].name + " " + add_fuel [0] + " " + localization_modules [8].name;
		localization_modules [4].text_target [0].text = localization_modules [4].name + " " + add_fuel [1] + " " + localization_modules [1].name;
		localization_modules [4].text_target [1].text = localization_modules [7].name + " " + add_fuel [1] + " " + localization_modules [8].name;

		for (int i = 0; i < sliders.Length; i++) 
		{
			// Each slider starts at 1 and gets its range set to the missing fuel, then
			// Calculate_cost_slider shows the matching price.
			sliders [i].value = 1;
			sliders [i].maxValue = scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value - Mathf.Lerp (0, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, RCCDashboardInputs.fuel_current);
			Calculate_cost_slider (i);
		}
		// The surcharge is removed first so the test looks only at the fuel cost; a rounded cost
		// of zero counts as a full tank and shows the "tank full" text.
		if (cost [0]-add_cost == 0) {
			panel_content.SetActive (false);
			panel_content_mobile.SetActive (false);
			text_tank_full.gameObject.SetActive (true);
			text_tank_full_mobile.gameObject.SetActive (true);
		} else {
			panel_content.SetActive (true);
			panel_content_mobile.SetActive (true);
			text_tank_full.gameObject.SetActive (false);
			text_tank_full_mobile.gameObject.SetActive (false);
		}
	}
}
