using UnityEngine;

// Разрешение игроку управлять транспортом
public class DriveVehicle : MonoBehaviour {
	public bool isCanDrive = true;

	public void CanDrive (bool isCan) {
		isCanDrive = isCan;
	}
}
