using UnityEngine;

// Точки старта, когда у игрока нет дома
public class gta_start : MonoBehaviour {
	public int id_start = -1;			// -1 - точка ещё не выбрана
	public Transform[] start_points;
	public Transform[] start_points_car;
	public Transform[] start_points_scooter;
}
