using UnityEngine;

// Пролёты камеры по точкам для миссий и комнат
[System.Serializable]
public class Mission_Cameras {

	[System.Serializable]
	public class Camera_source {
		public bool isBlack_in_Start, isBlack_in_Finish;	// затемнение экрана в начале / в конце пролёта
		public float speed_camera = 0.2f;					// доля пути за кадр
		public float close_dist = 0.01f;					// расстояние, на котором точка пройдена
		public Transform[] transforms;						// точки пролёта
		public int cur_camera;								// текущая точка
		public bool is_rec_cam_pos;							// пролёт начат
		public Transform player_pos_after;					// где встанет игрок после пролёта
		public bool isCanLerp;								// пролёт идёт
		public Transform target;							// цель камеры
	}

	public Camera_source[] cameras;
	[HideInInspector]
	public Transform player;
	[HideInInspector]
	public UI_element scr_UI_element;
	[HideInInspector]
	public GameUI scr_GameUI;
	[HideInInspector]
	public PlayerCamera scr_PlayerCamera;

	// _player: null - игрок из UI_element
	public void Initialization (Transform _player, MonoBehaviour scr_owner) {
		scr_UI_element = Camera.main.GetComponent<UI_element>();
		scr_GameUI = Camera.main.GetComponent<GameUI>();
		scr_PlayerCamera = Camera.main.GetComponent<PlayerCamera>();
		player = _player ? _player : scr_UI_element.player.transform;
	}

	// Вызывается каждый кадр владельцем: ведёт камеру по точкам
	public void Comparison () {
		for (int i = 0; i < cameras.Length; i++)	{
			Camera_source c = cameras[i];
			if (!c.isCanLerp) continue;
			if (!c.is_rec_cam_pos) {
				c.is_rec_cam_pos = true;
				scr_PlayerCamera.enabled = false;
				if (c.isBlack_in_Start) scr_UI_element.anim_image_warp.Play("Locate");
			}
			Transform cam = Camera.main.transform;
			Transform point = c.transforms[c.cur_camera];
			cam.position = cam.position + (point.position - cam.position) * c.speed_camera;
			cam.rotation = point.rotation;
			if (Vector3.Distance(cam.position, point.position) > c.close_dist) continue;
			if (c.cur_camera < c.transforms.Length - 1) {
				c.cur_camera++;
			}	else	{
				c.isCanLerp = false;
				if (c.isBlack_in_Finish) scr_UI_element.anim_image_warp.Play("Locate_Disable");
			}
		}
	}

	public void Start_Lerp_Camera (int id_camera) {
		cameras[id_camera].cur_camera = 0;
		cameras[id_camera].is_rec_cam_pos = false;
		cameras[id_camera].isCanLerp = true;
	}

	public void Stop_Lerp_Camera (int id_camera) {
		cameras[id_camera].isCanLerp = false;
		scr_PlayerCamera.enabled = true;
	}

	public void Enable_Control (bool isEnable) {
		scr_GameUI.isHide_Controls = !isEnable;
		scr_PlayerCamera.enabled = isEnable;
	}
}
