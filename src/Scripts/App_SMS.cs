/*
 * Controls a list of message entries whose visibility and new-message badge follow an integer
 * state stored in PlayerPrefs for each entry: 0 and 3 hide it, 1 shows it with the badge, and 2
 * shows it without the badge. Awake copies the instance arrays into static fields, so the static
 * Active_SMS, Deactive_SMS and Check_sms_status can work by index without a reference. Those
 * static calls need Awake or Initialization to have run first. OnEnable applies the stored states
 * and then clears every new-message indicator.
 */
using UnityEngine;


public class App_SMS : MonoBehaviour
{
	public SMS[] sms;
	public GameObject[] go_new_sms_ident;
	private static SMS[] s_sms;
	private static GameObject[] s_go_new_sms_ident;
	private bool isInitialize;

	void OnEnable()
	{
		int state = 0;
		for(int i = 0; i < sms.Length; i++)
		{
			state = PlayerPrefs.GetInt(sms[i].pprefs_key);
			if(state == 0)
			{
				if(sms[i].gameObject.activeSelf) sms[i].gameObject.SetActive(false);
			}
			else if(state == 1)
			{
				if(!sms[i].gameObject.activeSelf) sms[i].gameObject.SetActive(true);
				if(!sms[i].image_new.gameObject.activeSelf) sms[i].image_new.gameObject.SetActive(true);
				// After the badge has been shown once, state 1 is saved as 2, so the next OnEnable
				// shows the message without the badge.
				PlayerPrefs.SetInt(sms[i].pprefs_key, 2);
			}
			else if(state == 2)
			{
				if(!sms[i].gameObject.activeSelf) sms[i].gameObject.SetActive(true);
				if(sms[i].image_new.gameObject.activeSelf) sms[i].image_new.gameObject.SetActive(false);
			}
			else if(state == 3 && sms[i].gameObject.activeSelf) sms[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < go_new_sms_ident.Length; i++)
		{
			go_new_sms_ident[i].SetActive(false);
		}
	}

	void Awake()
	{
		if(!this.isInitialize) this.Initialization();
	}

	public void Initialization()
	{
		s_sms = sms;
		s_go_new_sms_ident = go_new_sms_ident;
		this.isInitialize = true;
	}

	public static void Active_SMS(int id_sms)
	{
		s_sms[id_sms].gameObject.SetActive(true);
		PlayerPrefs.SetInt(s_sms[id_sms].pprefs_key, 1);
		for(int i = 0; i < s_go_new_sms_ident.Length; i++)
		{
			s_go_new_sms_ident[i].SetActive(true);
		}
	}

	public static void Deactive_SMS(int id_sms)
	{
		s_sms[id_sms].gameObject.SetActive(false);
		PlayerPrefs.SetInt(s_sms[id_sms].pprefs_key, 0);
			for(int i = 0; i < s_go_new_sms_ident.Length; i++)
			{
				s_go_new_sms_ident[i].SetActive(false);
			}
	}

	public static int Check_sms_status(int id_sms)
	{
		return PlayerPrefs.GetInt(s_sms[id_sms].pprefs_key);
	}
}
