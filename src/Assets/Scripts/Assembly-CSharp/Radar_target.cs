using UnityEngine;
using UnityEngine.UI;

// Метка объекта на миникарте
public class Radar_target : MonoBehaviour {

	[System.Serializable]
	public class Radar_source {
		public Sprite sprite;		// иконка метки
		public Image radar_icon;	// метка на миникарте
		public bool isInBorder;		// держать метку на границе миникарты
	}

	public Radar_source radar_source;
	public int map_status;			// 1 - метка отмечена на карте
	public bool isTarget = true;	// объект учитывается радаром

	void Update () {
		Show_icon();
	}

	void Show_icon () {
		radar_source.radar_icon.gameObject.SetActive(isTarget && map_status == 1);
	}

	// Метка по состоянию на карте; false - объект активируется, если был неактивен
	public void Hide (bool isHide) {
		if (!isHide && !gameObject.activeSelf) gameObject.SetActive(true);
		Show_icon();
	}

	public void Enable () {
		enabled = true;
		radar_source.radar_icon.enabled = true;
		Show_icon();
	}

	// Метка убрана с карты
	public void Disable () {
		enabled = false;
		radar_source.radar_icon.gameObject.SetActive(false);
	}

	// Метка скрыта, её объект остаётся активным
	public void Disable_non_deactive () {
		enabled = false;
		radar_source.radar_icon.enabled = false;
	}

	public void Add_Remove_Target (bool isAdd) {
		isTarget = isAdd;
		Show_icon();
	}
}
