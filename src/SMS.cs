/*
 * Shows one localized message by looking up its sender and body text by key at start, and stores
 * its integer state in PlayerPrefs under pprefs_key.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SMS : MonoBehaviour
{
	public string key_loc_sender;
	public string key_loc_sms;
	public Text text_sender;
	public Text text_sms;
	public Image image_new;
	public string pprefs_key;

	void Start()
	{
		text_sender.text = LanguageManager.Instance.GetTextValue(key_loc_sender);
		text_sms.text = LanguageManager.Instance.GetTextValue(key_loc_sms);
	}
	
	public void Save_state(int state)
	{
		PlayerPrefs.SetInt(pprefs_key, state);
		// States 0 and 3 hide the message; any other value shows it.
		if(state == 3 | state == 0) this.gameObject.SetActive(false);
		else this.gameObject.SetActive(true);
	}
}
