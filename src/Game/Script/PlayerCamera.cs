using UnityEngine;

// Камера за игроком (на главной камере)
public class PlayerCamera : MonoBehaviour {
	public float angle_x, angle_y = 20, distance = 10;	// поворот вокруг игрока, наклон, расстояние
	Transform player;

	void Start () {
		player = GetComponent<UI_element>().player.transform;
	}

	void Update () {
		transform.rotation = Quaternion.Euler(angle_y, angle_x, 0);
		// Sits one unit above the player's pivot, pulled back distance units along the view
		// direction.
		transform.position = player.position + Vector3.up - transform.forward * distance;
	}

	// Камера смотрит туда же, куда игрок
	public void Look_camera_forward () {
		Look_camera(0, angle_y, distance);
	}

	public void Button_look_camera_forward (int id_button) {
		Look_camera_forward();
	}

	// Поворот от направления игрока
	public void Look_camera (float add_angle_x, float _angle_y, float _distance) {
		Vector3 forward = player.forward;
		// Yaw measured from +z: a player facing (1,0,0) gives 90°.
		angle_x = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg + add_angle_x;
		angle_y = _angle_y;
		distance = _distance;
	}
}
