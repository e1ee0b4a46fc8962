using UnityEngine;

// Части автомобиля игрока
public class CarComponents : MonoBehaviour {
	public Fuel fuel_data;
	public Material material_car;
	public Collider getIn_trigger;		// триггер посадки
	[HideInInspector]
	public bool isTaxi;					// такси: игрок пассажир

	void OnTriggerEnter (Collider other) {
		// A collider tagged Player entering boards this vehicle through GameControl on the main
		// camera.
		if (other.tag == "Player") Camera.main.GetComponent<GameControl>().GetInVehicle(transform);
	}
}
