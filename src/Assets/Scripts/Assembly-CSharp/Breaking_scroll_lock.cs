using UnityEngine;

// Мини-игра: сейф, диск прокручивается до щелчка
public class Breaking_scroll_lock : MonoBehaviour {
	public int count_clicks = 4;
	int cur_click;
	[HideInInspector]
	public bool isFinish;

	public void Button_scroll () {
		cur_click++;
		isFinish = cur_click >= count_clicks;
	}

	// закрыть мини-игру, не закончив
	public void Button_close () {
		Destroy(gameObject);
	}
}
