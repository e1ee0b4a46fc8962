/*
 * Runs a code-lock mini-game in which Button_number appends a digit and, once the entry is as long
 * as code, checks it and then clears it. A match sets isFinish. A miss costs an attempt, sets
 * isFail when none are left, and otherwise takes 10 off the alarm timer if one is set.
 */
using UnityEngine;

// Мини-игра: взлом кодового замка
public class Hacking : MonoBehaviour {

	[System.Serializable]
	public class Hack_pone_code {
		public int connection_state;		// 2 - телефон хозяина взломан
		public Timer_manager timer_manager;	// таймер сигнализации
	}

	public Hack_pone_code class_hack_pone_code;
	public string code = "1234";
	public int attempts = 3;
	string input = "";
	[HideInInspector]
	public bool isFinish, isFail;

	public void Button_connect () {
		class_hack_pone_code.connection_state = 2;
	}

	public void Button_number (int number) {
		input += number;
		if (input.Length < code.Length) return;
		if (input == code) isFinish = true;
		else if (--attempts <= 0) isFail = true;
		else if (class_hack_pone_code.timer_manager != null) class_hack_pone_code.timer_manager.Remove_time(10);
		input = "";
	}

	// закрыть мини-игру, не закончив
	public void Button_close () {
		Destroy(gameObject);
	}
}
