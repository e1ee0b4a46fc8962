/*
 * Moves the player into and out of a vehicle. Entering hides the player, stores the vehicle in
 * UI_element's static field, gives control unless it is a taxi, hands its fuel data to the
 * dashboard and swaps to the vehicle camera. While a vehicle is current, Update keeps the hidden
 * player at its position; leaving reverses each step.
 */
using UnityEngine;

// Посадка игрока в транспорт и выход (на главной камере)
public class GameControl : MonoBehaviour {
	Transform vehicle;

	public void GetInVehicle (Transform _vehicle) {
		vehicle = _vehicle;
		GetComponent<UI_element>().player.SetActive(false);
		UI_element.player_vehicles_current = vehicle.gameObject;
		RCCCarControllerV2 controller = vehicle.GetComponent<RCCCarControllerV2>();
		CarComponents car = vehicle.GetComponent<CarComponents>();
		if (controller) controller.canControl = !(car && car.isTaxi);
		if (car) GetComponent<GameUI>().scr_RCCDashboardInputs.Set_fuel_data(car.fuel_data);
		Switch_camera(vehicle);
	}

	// игрок в транспорте едет вместе с ним
	void Update () {
		if (UI_element.player_vehicles_current) GetComponent<UI_element>().player.transform.position = vehicle.position;
	}

	/// <summary>
	/// Needs an earlier GetInVehicle, since only that call sets vehicle.
	/// </summary>
	public void GetOutVehicle () {
		GameObject player = GetComponent<UI_element>().player;
		// The offset turns with the vehicle, so the player lands 3 units to its left whatever its
		// heading.
		player.transform.position = vehicle.position + vehicle.rotation * new Vector3(-3, 0, 0);
		player.SetActive(true);
		RCCCarControllerV2 controller = vehicle.GetComponent<RCCCarControllerV2>();
		if (controller) controller.canControl = false;
		UI_element.player_vehicles_current = null;
		Switch_camera(null);
	}

	void Switch_camera (Transform target) {
		GetComponent<VehicleCamera>().target = target;
		GetComponent<VehicleCamera>().enabled = target;
		GetComponent<PlayerCamera>().enabled = !target;
	}
}
