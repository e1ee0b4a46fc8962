/*
 * Drives the options panel. Start shows the stored sound, language and traffic density. The button
 * handlers flip or store those PlayerPrefs values and refresh the affected UI and localized text,
 * including the main menu's modules found on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour {
	
	public Image image_sound;
	public GameObject panel_image_sound;
	public Text text_id_language;
	public Slider slider_traffic_dencity;
	public Localization_module[] localization_modules;
	
	void Start(){
		LongClass.CreateInstance();
		for (int i = 0; i < localization_modules.Length; i++) {
			localization_modules[i].Initialization();
		}
		//Звук
		if(PlayerPrefs.GetInt("option_sound") == 0){
			image_sound.color = new Color(0,0,0,0.3f);
			panel_image_sound.SetActive(true);
		}
		else{
			image_sound.color = new Color(0,0,0,1f);
			panel_image_sound.SetActive(false);
		}
		
		//Язык
		text_id_language.text = localization_modules[0].name;
		
		//Плотность трафика
		slider_traffic_dencity.value = Mathf.InverseLerp(5,40,PlayerPrefs.GetInt("option_traf_dencity"));
	}

	public void Button_language(){
		// Only 0 and 1 swap; any other stored value is written back unchanged.
		int lang = PlayerPrefs.GetInt("language");
		if(lang == 0)
			lang = 1;
		else if(lang == 1)
			lang = 0;
		PlayerPrefs.SetInt("language", lang);
		localization_modules[0].Load_language();
		for (int i = 0; i < localization_modules.Length; i++) {
			localization_modules[i].Initialization();
		}
		// The main menu's modules are re-initialized too, so both panels show the new language;
		// this needs a Main_Menu on the main camera.
		Main_Menu temp = Camera.main.GetComponent<Main_Menu>();
		for(int k = 0; k < temp.localization_modules.Length; k++)
		{
			temp.localization_modules[k].Initialization();
		}
		text_id_language.text = localization_modules[0].name;
	}

	public void Button_Sounds(){
		int temp_int = PlayerPrefs.GetInt("option_sound");
		if(temp_int == 0)
			temp_int = 1;
		else
			temp_int = 0;
		PlayerPrefs.SetInt("option_sound", temp_int);
		if(temp_int == 0){
			image_sound.color = new Color(0,0,0,0.3f);
			panel_image_sound.SetActive(true);
		}
		else{
			image_sound.color = new Color(0,0,0,1f);
			panel_image_sound.SetActive(false);
		}
	}

	public void Button_Trafic_dencity(){
		// Inverts the mapping in Start; the cast truncates, so a slider at 0.5 gives Lerp 22.5 and
		// stores 22.
		PlayerPrefs.SetInt("option_traf_dencity",(int)Mathf.Lerp(5,40,slider_traffic_dencity.value));
	}
}
