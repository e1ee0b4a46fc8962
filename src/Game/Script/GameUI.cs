using UnityEngine;
using UnityEngine.UI;

// Интерфейс игрока: панели, карта, ссылки на менеджеры (на главной камере)
public class GameUI : MonoBehaviour {

	[HideInInspector]
	public bool isHide_Controls;	// управление игроком скрыто
	public Map_UI mapUI;
	public Panels panels;
	public Map_manager scr_Map_manager;
	public Localization_module[] localization_modules;
	public RCCDashboardInputs scr_RCCDashboardInputs;
	public Objectives_manager scr_Objectives_manager;
	public Phone_work_info_element[] phone_work_info_elements;
	public Animator anim_pickup_hands;	// анимация рук на кнопке подбора
	public GameObject[] story_missions;	// сюжетные миссии по порядку

	[System.Serializable]
	public class Map_UI {
		public Image mini_map_black;
		public Button button_show_map;
	}

	[System.Serializable]
	public class Panels {
		public GameObject phone_calls, miniMap, bigMap, playerControl;
	}

	[System.Serializable]
	public class Phone_work_info_element {
		public Sprite sprite_icon_work;
	}

	void Start() {
		for (int i = 0; i < localization_modules.Length; i++) {
			localization_modules[i].Initialization();
		}
		Load_Mission();
	}

	// управление игрока видно, пока оно не скрыто
	void Update() {
		panels.playerControl.SetActive(!isHide_Controls);
	}

	// 0 - руки опущены, 1 - подняты
	public void Anim_Pickup_hands(int id_anim) {
		anim_pickup_hands.Play(id_anim == 0 ? "Hands_empty" : "Hand_up");
	}

	public void Button_ShowBigMap() {
		panels.bigMap.SetActive(true);
	}

	// Запуск сюжетной миссии с номером "Story_mission"
	public void Load_Mission() {
		int id_mission = PlayerPrefs.GetInt("Story_mission");
		if (id_mission < story_missions.Length) {
			story_missions[id_mission].SetActive(true);
			GetComponent<UI_element>().mission_obj = story_missions[id_mission];
		}
	}
}
