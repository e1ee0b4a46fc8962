/*
 * Drives a phone-call screen. Call can require that the main camera's vehicle target has a
 * CarComponents component; if it does not, a localized advice text is shown and then fades out.
 * Call_action swaps the call list for the call panel, shows the caller's picture and name, and
 * loops a ringing clip. A coroutine then waits a random real-time delay, plays a greeting, starts
 * the timer, sends the entry's configured message to its message_taker, and one second later shows
 * the matching service panel. Update prints the elapsed real time as mm:ss while the timer text is
 * active, and ending the call, enabling or disabling the object stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class App_call : MonoBehaviour {
	
	public Image[] images_callers;
	public Text[] text_callers;
	public Image image_call;
	public GameObject panel_head;
	public GameObject panel_content_calls;
	public GameObject panel_call;
	public GameObject[] call_services;
	public Text text_name_talker;
	public Text text_call_time;
	public Text text_advice;
	private float mm;
	private float ss;
	private float start_time;
	public AudioSource aSource;
	private int id_call;
	
	[System.Serializable]
  	public class Call_Checks{
		public bool isSitInCar;
		public GameObject message_taker;
		public string message_name_taker;
	}
	public Call_Checks[] call_checks;

	private Coroutine t_Coroutine;
	private GameUI scr_GameUI;

	private void OnDisable()
	{
		if(aSource) aSource.clip = null;
		if(t_Coroutine != null) StopCoroutine(t_Coroutine);
	}
	
	void OnEnable()
	{
		if(!panel_head.activeSelf) panel_head.SetActive(true);
		if(!panel_content_calls.activeSelf) panel_content_calls.SetActive(true);
		if(panel_call.activeSelf) panel_call.SetActive(false);
		if(t_Coroutine != null) StopCoroutine(t_Coroutine);
	}

	void Start()
	{
		scr_GameUI = Camera.main.GetComponent<GameUI>();
	}
	
	// Update is called once per frame
	void Update () 
    {
		if(text_call_time.gameObject.activeInHierarchy)
		{
			// Real time is used so the timer keeps counting when Time.timeScale is 0. For example,
			// 75.4 s elapsed gives mm = 1 and ss = 15.4, which is shown as "01:15".
			ss = Time.realtimeSinceStartup - start_time;
			mm = Mathf.Floor(ss / 60);
			ss = ss % 60;
			text_call_time.text = (mm < 10 ? "0" + (int)mm : string.Empty + (int)mm) + ":" + (ss < 10 ? "0" + (int)ss : string.Empty + (int)ss);
		}
    }
	
	public void Call(int _id_call)
	{
		bool isCall = true;
		id_call = _id_call;
		// A missing camera target and a target without CarComponents both block the call and show
		// the same advice text.
		if(call_checks[_id_call].isSitInCar)
		{
			VehicleCamera scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();
			if(scr_VehicleCamera.target != null)
			{
				if(scr_VehicleCamera.target.GetComponent<CarComponents>())
				{
					isCall = true;
				}
				else
				{
					isCall= false;
					text_advice.text = scr_GameUI.localization_modules[10].name;
					// Alpha jumps to 1 at once and then fades to 0 over 6 seconds; ignoreTimeScale
					// true keeps the fade running while the game is paused.
					text_advice.CrossFadeAlpha(1,0, true);
					text_advice.CrossFadeAlpha(0,6, true);
				}
			}
			else
			{
				isCall= false;
				text_advice.text = scr_GameUI.localization_modules[10].name;
				text_advice.CrossFadeAlpha(1,0, true);
				text_advice.CrossFadeAlpha(0,6, true);
			}
		}
		if(isCall) Call_action();
	}
	
	private void Call_action()
	{
		panel_head.SetActive(false);
		panel_content_calls.SetActive(false);
		panel_call.SetActive(true);
		
		image_call.sprite = images_callers[id_call].sprite;
		text_name_talker.text = text_callers[id_call].text;
		aSource.clip = Resources.Load("Sounds/UI/Phone_call") as AudioClip;
		aSource.loop = true;
		aSource.Play();

		// Every service panel is hidden first, so only the panel for the current call can appear
		// later.
		for(int i = 0; i < call_services.Length; i++)
		{ 
			if(call_services[i].activeSelf) call_services[i].SetActive(false);
		}

		t_Coroutine = StartCoroutine(call_bip_end());
		// The timer stays hidden during ringing, so Update counts nothing until the coroutine sets
		// start_time and shows it.
		text_call_time.gameObject.SetActive(false);
		text_call_time.text = "00:00";
		mm = 0;
		ss = 0;
	}

	IEnumerator call_bip_end()
	{
		// Float Random.Range gives a ringing time between 0.8 and 2 seconds, and
		// WaitForSecondsRealtime ignores the time scale.
		yield return new WaitForSecondsRealtime(Random.Range(0.8f, 2));
		aSource.clip = Resources.Load("Sounds/UI/Hello_how_can_i_help_you") as AudioClip;
		aSource.loop = false;
		aSource.Play();
		start_time = Time.realtimeSinceStartup;
		text_call_time.gameObject.SetActive(true);
		// The message name comes from the inspector, and it is sent only when a receiver is
		// assigned.
		if(call_checks[id_call].message_taker) call_checks[id_call].message_taker.SendMessage(call_checks[id_call].message_name_taker);

		yield return new WaitForSecondsRealtime(1);
		call_services[id_call].SetActive(true);
	}
	
	public void Button_end_call()
	{
		panel_head.SetActive(true);
		panel_content_calls.SetActive(true);
		panel_call.SetActive(false);
		aSource.Stop();
		// Stopping the coroutine here keeps a greeting or service panel from appearing after the
		// call has ended.
		if(t_Coroutine != null) StopCoroutine(t_Coroutine);
	}
}
