/*
 * Holds countdown state that its owner advances by calling Update_timer each frame. StartTimer
 * sets the label prefix from SmartLocalization and stores the start value as the maximum for the
 * fill bar. Add_time and Remove_time shift the remaining time without changing that maximum.
 * Update_timer returns true while the timer runs and false once it is stopped or reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Timer_manager
{
	public bool isStartTimer;
	public float time_count;
	/// <summary>
	/// Fill fraction reference; if Add_time pushes the time above it, InverseLerp clamps the bar at
	/// full.
	/// </summary>
	float time_count_max;
	public Image time_line;
	public Text text_timer;
	float _minute;
	float _sec;
	public Animator anim_timer;
	public string name_anim_time_gone;
	public Animator anim_add_time;
	public Text text_add_time;
	public string st_timer;
	public string key_localize_text_timer;
	public void Initialize(Image _time_line, Text _text_timer)
	{
		time_line = _time_line;
		text_timer = _text_timer;
	}
	public void StartTimer(bool _isStartTimer, float _time_count)
	{
		
		// A null or empty key falls back to the "Time" text.
		if (key_localize_text_timer != null && key_localize_text_timer != string.Empty) {
			st_timer = SmartLocalization.LanguageManager.Instance.GetTextValue (key_localize_text_timer);
		} else {
			st_timer = SmartLocalization.LanguageManager.Instance.GetTextValue ("Time");
		}
		isStartTimer = _isStartTimer;
		time_count = _time_count;
		time_count_max = _time_count;
		if (text_timer) 
		{
			// For example, 125.7 seconds gives minute 2 and second 5, shown as "2:05"; seconds
			// below 10 get a leading zero.
			_minute = Mathf.FloorToInt (time_count / 60);
			_sec = (int)(time_count - _minute * 60);
			if (_sec < 10) 
			{
				text_timer.text = st_timer+" "+_minute + ":0" + _sec;
			}
			else 
			{
				text_timer.text = st_timer + " "+_minute + ":" + _sec;
			}
		}
	}
	public void Add_time (float add_count)
	{
		time_count += add_count;
		// text_add_time must be assigned whenever anim_add_time is, since it is written without a
		// check.
		if (anim_add_time)
		{
			text_add_time.text = "+" + add_count;
			text_add_time.color = Color.green;
			anim_add_time.Play ("add");
		}
	}
	public void Remove_time(float remove_count)
	{
		time_count -= remove_count;
		if (anim_add_time)
		{
			text_add_time.text = "-" + remove_count;
			text_add_time.color = Color.red;
			anim_add_time.Play ("add");
		}
	}
	public bool Update_timer () 
	{
		if (isStartTimer) 
		{			
			time_count -= Time.deltaTime;
			// Reaching zero clamps the time, stops the timer, shows 0:00 and empties the bar in
			// dark red; later calls return false through isStartTimer.
			if (time_count <= 0) {
				time_count = 0;
				isStartTimer = false;
				if (text_timer) 
				{
					text_timer.text = st_timer + " 0:00";
				}
				if (time_line) 
				{
					time_line.fillAmount = 0;
					time_line.color = new Color (1-0.372f, 0, 0, 1);
				}
				return false;
			} 
			if (text_timer) {
				_minute = Mathf.FloorToInt (time_count / 60);
				_sec = (int)(time_count - _minute * 60);
				if (_sec < 10) 
				{
					text_timer.text = st_timer + " "+_minute + ":0" + _sec;
				}
				else 
				{
					text_timer.text = st_timer + " "+_minute + ":" + _sec;
				}
			}
			if (time_line) 
			{
				time_line.fillAmount = Mathf.InverseLerp (0, time_count_max, time_count);
				// Red stays at 0.628 while green goes from 0.8 down to 0 as time runs out, so the
				// bar turns from yellowish to red.
				time_line.color = new Color (1-0.372f, Mathf.InverseLerp (0, time_count_max, time_count)*0.8f, 0, 1);
			}
			if (anim_timer && name_anim_time_gone != string.Empty && time_count < 10) 
			{
				// Under 10 seconds, the warning state is started only when it is not already
				// playing, so it is not restarted every frame.
				if (!anim_timer.GetCurrentAnimatorStateInfo (0).IsName (name_anim_time_gone)) 
				{
					anim_timer.Play (name_anim_time_gone);
				}
			}
			isStartTimer = true;
			return true;
		}
		return false;
	}
}
