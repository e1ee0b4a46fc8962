/*
 * Prepares the main menu. On the first launch it seeds PlayerPrefs with default options, player
 * stats, money, clock hour and unlocks. It then loads the chosen language and initializes every
 * localization module. The menu buttons switch between the icon and options panels or start the
 * intro animation.
 */
using UnityEngine;

public class Main_Menu : MonoBehaviour {
	public Animator anim_start;
	public GameObject panel_icons;
	public GameObject panel_options;
	public Localization_module[] localization_modules;

	void Start(){
		Debug.LogError("call Main_Menu.Start");

		// Debug
		Debug.logger.logEnabled = true;
		Debug.logger.filterLogType = LogType.Warning;

		AdmobAd.Instance().LoadInterstitialAd(true);
		//Первый запуск
		if(PlayerPrefs.GetInt("First_start") == 0){
		    	Debug.LogError("call Main_Menu.Start");

			SystemLanguage systemLanguage = Application.systemLanguage;
			// A Russian system language selects language 1; otherwise the key stays unset and
			// reads as 0.
			if(systemLanguage.ToString() == "Russian"){
				PlayerPrefs.SetInt("language",1);
			}
			
			//Устанавливаем значения ивенту первого запуска
			PlayerPrefs.SetInt("option_sound", 1);
			PlayerPrefs.SetInt("option_traf_dencity", 13);
			
			//Параметры игрока
			PlayerPrefs.SetFloat("Muscles", 0.2f);
			PlayerPrefs.SetFloat("Fat", 0.7f);
			PlayerPrefs.SetInt("pant0", 1);
			PlayerPrefs.SetInt("shirt0", 1);

			PlayerPrefs.SetFloat("amount_hungry", Random.Range(0.8f,0.96f));
			PlayerPrefs.SetFloat("amount_energy", Random.Range(0.98f,1));
			PlayerPrefs.SetFloat("amount_mood", Random.Range(0.5f,0.82f));
			PlayerPrefs.SetInt("player_money", 200);
			PlayerPrefs.SetFloat("time_world_h", 7);
			
			//Map_manager.cs
			PlayerPrefs.SetInt("map_status_" + 0, 1);
			
			PlayerPrefs.SetInt("First_start", 1);
			PlayerPrefs.SetInt("buy_car_" + 12, 1);
		}
		// Load_language is called once, on the first module, before any module runs
		// Initialization, so the array must hold at least one module.
		localization_modules[0].Load_language();
		for (int i = 0; i < localization_modules.Length; i++) {
			localization_modules[i].Initialization();
		}
	}

	//Нажатие кнопки меню
	public void Button_enter(int id_button)
	{
		if(id_button == -1){
			Application.LoadLevel(1);
		}
		
		// Panel buttons are ignored once anim_start is enabled. Button 0 first reveals the icon
		// panel; pressed again while that panel is shown, it enables the start animation.
		if(!anim_start.enabled){
			if(id_button == 0){
				if(!panel_icons.activeSelf){
					panel_options.gameObject.SetActive(false);
					panel_icons.gameObject.SetActive(true);
				}
				else
					anim_start.enabled = true;
			}
			if(id_button == 1){
				panel_options.gameObject.SetActive(true);
				panel_icons.gameObject.SetActive(false);
			}
		}
	}
}
