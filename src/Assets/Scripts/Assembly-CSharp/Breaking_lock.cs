using UnityEngine;

// Мини-игра: отмычка, штифты поднимаются по одному
public class Breaking_lock : MonoBehaviour {
	public int count_pins = 3;
	public GameObject tuttorial;	// подсказка обучения
	int cur_pin;
	[HideInInspector]
	public bool isFinish;

	public void Active_tuttorial () {
		tuttorial.SetActive(true);
	}

	public void Button_pin () {
		cur_pin++;
		if (cur_pin >= count_pins) isFinish = true;
	}

	// закрыть мини-игру, не закончив
	public void Button_close () {
		Destroy(gameObject);
	}
}
