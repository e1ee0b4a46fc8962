using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps each target's map_status (1 shown, 0 hidden) matched to its toggle and saved under
/// "map_status_" + index; toggles and icons must be at least as long as ratar_targets.
/// </summary>
public class Map_manager : MonoBehaviour {
	public Radar_target[] ratar_targets; // Сам компонент
	public Toggle[] toggles; // Чек боксы на поомещение значков на карте
	public Image[] icons; // Иконки для чек бокса
	private int temp_id_toggle; // Иди активного компонента из чек бокса
	private bool isInitialize; // Проведена ли инициализация

	public Localization_module[] localization_module;
	public Localization_module localization_module2;

	
	void Start () {
		//Загрузка состояния компонентов
		for(int i = 0; i < ratar_targets.Length; i++){
			ratar_targets[i].map_status = PlayerPrefs.GetInt("map_status_" + i);
		}
		// Hide(true) copies the saved state into icons and toggles, then Hide(false) passes false
		// to every target; public calls still work after the component is disabled.
		Hide(true);
		Hide(false);
		enabled = false;
		//Инициализация языка текста
		for (int j = 0; j < localization_module.Length; j++) {
			localization_module[j].Initialization();
		}
		localization_module2.Initialization();
	}
	
	//Взятие ид из компонента чек бокса
	public void Take_id_toggle(int id_toggle){
		temp_id_toggle = id_toggle;
	}
	
	//Определение состояния чек бокса
	public void Change(bool isTrue){
		ratar_targets[temp_id_toggle].map_status = isTrue?1:0;
		PlayerPrefs.SetInt("map_status_" + temp_id_toggle, ratar_targets[temp_id_toggle].map_status);
		ratar_targets[temp_id_toggle].Hide(true);
		//Чтение & Изменение чек боксов
		toggles[temp_id_toggle].isOn = isTrue;
	}

	//Активация и деактивация карты
	public void Hide(bool isHide){
		// Icons and toggles are refreshed from map_status only on a hide call while isInitialize
		// is false.
		if(isHide && !isInitialize){
			for(int i = 0; i < ratar_targets.Length; i++){
				icons[i].sprite = ratar_targets[i].radar_source.sprite;
				toggles[i].isOn = ratar_targets[i].map_status == 1?true:false;
			}
		}
		for(int i = 0; i < ratar_targets.Length; i++){
			ratar_targets[i].Hide(isHide);
		}
	}

	/// <summary>
	/// Принудительное размещение метки в зоне видимости
	/// </summary>
	/// <param name="id_element">Ид элемента</param>
	public void Place_in_border(int id_element){
		// Forces the marker inside the border, ticks its toggle and saves status 1, so the choice
		// survives the next Start.
		ratar_targets[id_element].Hide(false);				//Если объект был неактивен - активируем
		ratar_targets[id_element].radar_source.isInBorder = true;			//Помещаем метку в зоне видимости
		toggles[id_element].isOn = true;												//Ставим галочку в чек боксе
		ratar_targets[id_element].map_status = 1;
		PlayerPrefs.SetInt("map_status_" + id_element, ratar_targets[id_element].map_status);
	}

	/// <summary>
	/// Принудительное убирание метки в зоне видимости
	/// </summary>
	/// <param name="id_element">Ид элемента</param>
	public void UnPlace_in_border(int id_element){
		// Mirror of Place_in_border: the target is still passed false, but the marker leaves the
		// border and status 0 is saved.
		ratar_targets[id_element].Hide(false);				//Если объект был неактивен - активируем
		ratar_targets[id_element].radar_source.isInBorder = false;			//Убираем метку из зоны видимости
		toggles[id_element].isOn = false;												//Снимаем галочку в чек боксе
		ratar_targets[id_element].map_status = 0;
		PlayerPrefs.SetInt("map_status_" + id_element, ratar_targets[id_element].map_status);
	}
}
