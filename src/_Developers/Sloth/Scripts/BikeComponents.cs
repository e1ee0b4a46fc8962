using UnityEngine;

// Части байка игрока
public class BikeComponents : MonoBehaviour {
	public Collider handleTrigger;		// триггер вызова байка
	public Collider get_in_trigger;		// триггер посадки на байк

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") Camera.main.GetComponent<GameControl>().GetInVehicle(transform);
	}
}
