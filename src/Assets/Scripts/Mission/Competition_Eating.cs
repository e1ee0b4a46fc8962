/*
 * Runs a timed eating contest: the player matches a row of colored, rotated targets with buttons,
 * while two scripted opponents score at a steady rate derived from the saved record. Start decides
 * whether the contest props show. Take_Message is the entry point; it either plays a two-step
 * briefing or calls Start_competition, which seats everyone, builds audio sources and launches the
 * countdown. Update then polls the timer and calls Finish, pre_finish ranks and places the three
 * eaters, and Button_exit restores control, saves any new record and advances world time. isFinish
 * gates all scoring.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Competition_Eating : MonoBehaviour
{
	public GameObject panel_buttons;
	public GameObject panel_gameplay;
	public GameObject panel_finish;

	public GameObject pointer_competition;

	public Image[] images_target;
	[Tooltip("up/right/down/left")]
	public Color[] target_colors;
	public Color[] color_add_scores;

	[Tooltip("up/right/down/left")]
	public float[] target_rotation;

	public Text[] text_add_scores;
	public Animator[] anim_add_scores;
	public Localization_module[] localization_modules;
	/// <summary>
	/// Color index rolled for each target in the current row; a button press is correct when its id
	/// equals the entry at id_target.
	/// </summary>
	int[] id_new_targets;

	/// <summary>
	/// Index of the next target to match in the row; it also sets how much of the player's burger
	/// is shown.
	/// </summary>
	public int id_target;
	/// <summary>
	/// Rotating index into the pooled score popups, so consecutive presses use different Text and
	/// Animator pairs.
	/// </summary>
	public int id_text_add_score;

	public Timer_manager timer_manager;

	int scores_player;
	/// <summary>
	/// Best score from PlayerPrefs; a stored 0 means the contest was never played.
	/// </summary>
	int record;

	bool isFinish;

	public Text text_start_timer;

	public AudioClip clip_eat;
	AudioSource[] audio_sources_eat;

	public Transform burger_transform;
	public Animator anim_player_ik;
	IK_Manager scr_IK_Manager;
	public Transform[] IK_points;
	public Transform point_player_sit;
	public Transform point_camera;

	public Transform[] oponents_burger_transform;
	public Transform[] oponents_point_sit;
	public Animator[] oponents_anim_ik;

	public Animator[] oponents_anim_human;
	int[] oponents_scores;
	/// <summary>
	/// Score cap per opponent, counted in bites; each bite is worth 10.
	/// </summary>
	int[] oponents_bites;
	/// <summary>
	/// Bite counter that wraps at 5 and is used to shrink that opponent's burger.
	/// </summary>
	int[] oponents_bites_count;
	/// <summary>
	/// Seconds between bites: 60 divided by the bite cap, so the cap is reached near the end of the
	/// 60-second round.
	/// </summary>
	float[] oponent_pause_bites;

	AudioSource[] oponent_audioSource;

	public Transform panel_competition;

	public Transform[] point_stay_start;

	public Transform[] point_stand;
	public GameObject finish_obj;
	public GameObject finish_canvas;
	public Text[] Text_finish_position;
	Coroutine coroutine_pre_finish;
	public Sprite sprite_record;

	public AudioSource aSource_clapping;

	public Mission_Cameras camera_manager;
	public Mission_Message message_manager;
	Objectives_manager scr_Objectives_manager;
	public GameObject food;

	/// <summary>
	/// True while the saved record is 0; it routes entry through the briefing and changes how
	/// Button_exit moves the clock.
	/// </summary>
	bool isFirst_play;

	// Use this for initialization
	void Start ()
	{
		// Starts true so Update and Button_action do nothing before a round begins.
		isFinish = true;
		camera_manager.Initialization (null, this);
		scr_Objectives_manager = camera_manager.scr_GameUI.scr_Objectives_manager;
		if (camera_manager.scr_UI_element.isMission)
			pointer_competition.gameObject.SetActive (false);

		// A stored record means the contest has been played, so the props appear only during world
		// hours 19 and 20; a first visit always shows them.
		if (PlayerPrefs.GetInt ("eat_comp_record") != 0) {
			if (UI_element.time_world_h == 19 || UI_element.time_world_h == 20)
				Enable_disable_competition (true);
			else
				Enable_disable_competition (false);
		} else {
			isFirst_play = true;
			Enable_disable_competition (true);
		}

		finish_canvas.SetActive (false);
	}
	
	void Start_competition ()
	{
		scr_IK_Manager = camera_manager.scr_UI_element.player.GetComponent<IK_Manager> ();
		Enable_disable_competition (true);

		// The first round seeds the record with 735 and saves it, so later Start calls treat the
		// contest as played.
		if (PlayerPrefs.GetInt ("eat_comp_record") == 0) {
			record = 735;
			PlayerPrefs.SetInt ("eat_comp_record", record);
		} else
			record = PlayerPrefs.GetInt ("eat_comp_record");

		Transform_UI (true);
		
		for (int i = 0; i < localization_modules.Length; i++)
			localization_modules [i].Initialization ();
		
		// Hides the miss hint instantly; Button_action fades it in and out again on a wrong press.
		localization_modules [0].text_target [0].CrossFadeAlpha (0, 0, true);
		localization_modules [3].text_target [0].text = localization_modules [3].name + ": " + record;
		
		scores_player = 0;
		id_target = 0;
		id_text_add_score = 0;
		// Stays true through the 3-second countdown; start_timer clears it.
		isFinish = true;
		
		localization_modules [1].text_target [0].text = localization_modules [1].name + ":\n" + scores_player;
		
		timer_manager.StartTimer (false, 60);
		
		for (int i = 0; i < images_target.Length; i++) {
			if (images_target [i].enabled)
				images_target [i].enabled = false;
		}

		// One eat sound source per target slot lets quick successive hits overlap; Button_exit
		// destroys these child objects.
		audio_sources_eat = new AudioSource[images_target.Length];
		for (int i = 0; i < audio_sources_eat.Length; i++) {
			GameObject obj_temp = new GameObject ();
			obj_temp.transform.SetParent (transform);
			audio_sources_eat [i] = obj_temp.AddComponent<AudioSource> ();
			audio_sources_eat [i].clip = clip_eat;
			audio_sources_eat [i].playOnAwake = false;
		}

		panel_gameplay.SetActive (true);
		panel_finish.SetActive (false);

		StartCoroutine (start_timer ());
		scr_IK_Manager.GetComponent<ThirdPersonUserControl> ().isCanInput = false;
		Camera.main.GetComponent<UI_element> ().anim_image_warp.Play ("Locate_Disable");

		Camera.main.GetComponent<PlayerCamera> ().enabled = false;
		Camera.main.transform.position = point_camera.position;
		Camera.main.transform.rotation = point_camera.rotation;
		
		scr_IK_Manager.transform.position = point_player_sit.position;
		scr_IK_Manager.transform.rotation = point_player_sit.rotation;

		scr_IK_Manager.IK_Goal_Stealing_LH = IK_points [0];
		scr_IK_Manager.IK_Goal_Stealing_RH = IK_points [1];
		scr_IK_Manager.isEnable_hand = true;

		// Attaches the hand-animation rig to the parent of the player's pick-up point and poses it
		// with fixed local offsets.
		anim_player_ik.transform.SetParent (scr_IK_Manager.pick_Up_Point.transform.parent);
		anim_player_ik.transform.localPosition = new Vector3 (1.099645f, -0.3552807f, -0.6342871f);
		anim_player_ik.transform.localRotation = Quaternion.Euler (10.704f, -51.822f, -3.448f);
		anim_player_ik.gameObject.SetActive (true);

		scr_IK_Manager.GetComponent<Animator> ().Play ("eat_competition");
		scr_IK_Manager.GetComponent<Rigidbody> ().isKinematic = true;
		Camera.main.GetComponent<GameUI> ().isHide_Controls = true;

		for (int i = 0; i < oponents_anim_human.Length; i++) {
			oponents_anim_ik [i].transform.SetParent (oponents_anim_human [i].GetComponent<IK_Manager_AI> ().pick_Up_Point.transform.parent);
			oponents_anim_human [i].GetComponent<IK_Manager_AI> ().base_IK.isTest_hand = true;
			oponents_anim_ik [i].gameObject.SetActive (true);
		}

		// These arrays are sized for two opponents, matching the two bite coroutines and the fixed
		// indices used in Finish and pre_finish.
		oponents_bites = new int[2];
		oponents_bites_count = new int[2];
		oponent_pause_bites = new float[2];

		// Worked example: with record 735, record / 10 is integer division giving 73, and
		// Random.Range(4, 25) yields 4 to 24, so the cap is 49 to 69 bites. At 60 bites the pause
		// is 1 second and the final score is 600.
		oponents_bites [0] = Mathf.RoundToInt (record / 10) - Random.Range (4, 25);
		oponent_pause_bites [0] = 60.0f / oponents_bites [0];
		oponents_bites [1] = Mathf.RoundToInt (record / 10) - Random.Range (4, 25);
		oponent_pause_bites [1] = 60.0f / oponents_bites [1];

		oponents_scores = new int[2];
		for (int i = 0; i < oponents_point_sit.Length; i++) {
			oponents_anim_ik [i].gameObject.SetActive (true);
			oponents_anim_human [i].GetComponent<IK_Manager_AI> ().base_IK.isTest_hand = true;
			oponents_anim_human [i].transform.position = oponents_point_sit [i].position;
			oponents_anim_human [i].transform.rotation = oponents_point_sit [i].rotation;

			oponents_anim_human [i].Play ("Empty");
			oponents_anim_human [i].Play ("eat_competition");

			localization_modules [2].text_target [i].text = localization_modules [2].name + ":\n" + oponents_scores [i];
		}

		oponent_audioSource = new AudioSource[2];
		for (int i = 0; i < oponent_audioSource.Length; i++) {
			GameObject obj_temp = new GameObject ();
			obj_temp.transform.SetParent (transform);
			oponent_audioSource [i] = obj_temp.AddComponent<AudioSource> ();
			oponent_audioSource [i].clip = clip_eat;
			oponent_audioSource [i].playOnAwake = false;

			// Random pitch and lower volume set the opponents' crunches apart from the player's.
			oponent_audioSource [i].pitch = Random.Range (0.8f, 1.2f);
			oponent_audioSource [i].volume = Random.Range (0.3f, 0.4f);
		}
	}

	/// <summary>
	/// Shows 3, 2, 1, each flashed to full alpha and faded over one second. It then rolls the first
	/// target row, opens scoring, and starts the timer and both opponent bite loops.
	/// </summary>
	IEnumerator start_timer ()
	{
		text_start_timer.text = "3";
		text_start_timer.CrossFadeAlpha (1, 0, false);
		text_start_timer.CrossFadeAlpha (0, 1, false);
		yield return new WaitForSeconds (1);
		text_start_timer.text = "2";
		text_start_timer.CrossFadeAlpha (1, 0, false);
		text_start_timer.CrossFadeAlpha (0, 1, false);
		yield return new WaitForSeconds (1);
		text_start_timer.text = "1";
		text_start_timer.CrossFadeAlpha (1, 0, false);
		text_start_timer.CrossFadeAlpha (0, 1, false);
		yield return new WaitForSeconds (1);

		Generate_targets ();
		isFinish = false;
		timer_manager.StartTimer (true, 60);
		
		StartCoroutine (AI_timer_bites (0));
		StartCoroutine (AI_timer_bites (1));
	}

	/// <summary>
	/// Each call waits one pause and scores one 10-point bite. While still under the cap, it starts
	/// the next call before its own 0.2-second sound delay, so bites stay evenly spaced. Once
	/// isFinish is set, a pending call ends without scoring, which stops the chain.
	/// </summary>
	IEnumerator AI_timer_bites (int id_AI)
	{
		yield return new WaitForSeconds (oponent_pause_bites [id_AI]);

		if (!isFinish) {
			oponents_anim_ik [id_AI].Play ("start");

			oponents_bites_count [id_AI]++;
			// Wrapping after five bites makes the burger depth step 1, 0.8, 0.6, 0.4, 0.2 and then
			// return to full.
			if (oponents_bites_count [id_AI] >= 5)
				oponents_bites_count [id_AI] = 0;

			oponents_scores [id_AI] += 10;
			localization_modules [2].text_target [id_AI].text = localization_modules [2].name + ":\n" + oponents_scores [id_AI];

			if (oponents_scores [id_AI] < oponents_bites [id_AI] * 10)
				StartCoroutine (AI_timer_bites (id_AI));

			yield return new WaitForSeconds (0.2f);
			oponent_audioSource [id_AI].Stop ();
			oponent_audioSource [id_AI].Play ();

			oponents_burger_transform [id_AI].localScale = new Vector3 (1, 1, 1 - oponents_bites_count [id_AI] * 0.2f);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (!isFinish) {
			// When Update_timer returns false the round ends once, because Finish sets isFinish
			// and this branch is not entered again.
			if (!timer_manager.Update_timer ()) {
				
				timer_manager.text_timer.transform.parent.gameObject.SetActive (false);
				panel_buttons.gameObject.SetActive (false);
				Finish ();
			}
		}

		// Runs every frame, even outside a round.
		camera_manager.Comparison ();
	}
	
	/// <summary>
	/// Allocates a fresh array each time. Each target gets a random index into target_colors, and
	/// the same index picks its rotation, so target_rotation needs at least as many entries as
	/// target_colors.
	/// </summary>
	void Generate_targets ()
	{
		id_new_targets = new int[images_target.Length];
		for (int i = 0; i < images_target.Length; i++) {
			if (!images_target [i].enabled)
				images_target [i].enabled = true;
			
			id_new_targets [i] = Random.Range (0, target_colors.Length);
			images_target [i].color = target_colors [id_new_targets [i]];
			images_target [i].transform.localRotation = Quaternion.Euler (0, 0, target_rotation [id_new_targets [i]]);
		}
	}

	public void Button_action (int id_button)
	{
		if (!isFinish) {
			anim_add_scores [id_text_add_score].Play ("add");
			text_add_scores [id_text_add_score].transform.localPosition = new Vector3 (Random.Range (-240f, 240f), 0, 0);
			
			// The press must match the color index of the current target; a matched target stays
			// visible at 0.2 alpha until the row is rerolled.
			if (id_button == id_new_targets [id_target]) {
				Color color_target = images_target [id_target].color;
				color_target.a = 0.2f;
				images_target [id_target].color = color_target;

				audio_sources_eat [id_target].pitch = Random.Range (0.8f, 1.2f);
				audio_sources_eat [id_target].volume = Random.Range (0.8f, 1f);
				audio_sources_eat [id_target].Play ();

				id_target++;
				// After the last target in the row, the index wraps to 0 and a new row is rolled,
				// so the burger scale below returns to full.
				if (id_target >= id_new_targets.Length) {
					id_target = 0;
					Generate_targets ();
				}
				
				text_add_scores [id_text_add_score].color = color_add_scores [0];
				text_add_scores [id_text_add_score].text = "+10";
				scores_player += 10;

				// Depth shrinks by 0.2 per matched target in the row; after three hits it is 0.4.
				burger_transform.localScale = new Vector3 (1, 1, 1 - id_target * 0.2f);
				anim_player_ik.Play ("start");

				scr_Objectives_manager.Add_hungry (0.023f);
			} else {
				localization_modules [0].text_target [0].CrossFadeAlpha (1, 0, true);
				localization_modules [0].text_target [0].CrossFadeAlpha (0, 3, true);
				
				text_add_scores [id_text_add_score].color = color_add_scores [1];
				text_add_scores [id_text_add_score].text = "-15";
				// The score is clamped at 0, so misses can't push it negative.
				scores_player -= 12;
				if (scores_player < 0)
					scores_player = 0;
			}
			
			localization_modules [1].text_target [0].text = localization_modules [1].name + ":\n" + scores_player;
			
			id_text_add_score++;
			if (id_text_add_score >= text_add_scores.Length)
				id_text_add_score = 0;
		}
	}

	void Finish ()
	{
		isFinish = true;
		
		// Breaks ties so every eater ends with a distinct score. Opponent 0 drops 1 on a tie, then
		// opponent 1 drops 2, checked against the already adjusted opponent 0. Example: all three
		// at 200 gives opponent 0 199; opponent 1 still matches the player and becomes 198.
		if (oponents_scores [0] == scores_player || oponents_scores [0] == oponents_scores [1]) {
			oponents_scores [0]--;
			localization_modules [2].text_target [0].text = localization_modules [2].name + ":\n" + oponents_scores [0];
		}
		
		if (oponents_scores [1] == scores_player || oponents_scores [0] == oponents_scores [1]) {
			oponents_scores [1] -= 2;
			localization_modules [2].text_target [1].text = localization_modules [2].name + ":\n" + oponents_scores [1];
		} 
		
		for (int i = 0; i < oponents_anim_ik.Length; i++) {
			oponents_anim_ik [i].Play ("hands_eat_finish");
			oponents_anim_human [i].SetBool ("isFinish_eat_competition", true);
		}
		anim_player_ik.Play ("hands_eat_finish");
		scr_IK_Manager.anim.SetBool ("isFinish_eat_competition", true);
		
		// Kept so Button_exit can stop it.
		coroutine_pre_finish = StartCoroutine (pre_finish ());
	}
	
	/// <summary>
	/// After 3 seconds of finish animation, it switches to the result panel and camera 0 and ranks
	/// each eater with Get_finish_position. First place plays Joy and the others Stomachache. Each
	/// eater moves to the matching point_stand, and place and score are written into the matching
	/// Text_finish_position slot. Applause follows, and Button_exit runs 6 seconds later.
	/// </summary>
	IEnumerator pre_finish ()
	{
		yield return new WaitForSeconds (3);

		finish_canvas.SetActive (true);
		finish_obj.transform.localPosition = Vector3.zero;

		panel_gameplay.SetActive (false);
		panel_finish.SetActive (true);
		camera_manager.Start_Lerp_Camera (0);
		
		finish_obj.SetActive (true);

		scr_IK_Manager.IK_Goal_Stealing_LH = null;
		scr_IK_Manager.IK_Goal_Stealing_RH = null;
		scr_IK_Manager.isEnable_hand = false;
		
		// The player is ranked against both opponents; 0 is first place.
		int t_pos = Get_finish_position (scores_player, oponents_scores [0], oponents_scores [1]);

		scr_IK_Manager.anim.SetFloat ("Forward", 0);
		scr_IK_Manager.anim.SetFloat ("Turn", 0);
		scr_IK_Manager.anim.SetFloat ("JumpLeg", 0);
		scr_IK_Manager.anim.Play ("Grounded");

		Debug.Log ("t_pos = " + t_pos);

		if (t_pos != 0)
			scr_IK_Manager.anim.Play ("Stomachache");
		else {
			scr_IK_Manager.anim.Play ("Joy");
			// Joy_state gets an integer from 0 to 3, since Random.Range(0, 4) excludes 4.
			scr_IK_Manager.anim.SetFloat ("Joy_state", Random.Range (0, 4));
		}

		// The hand rig goes back under this object and is hidden.
		anim_player_ik.transform.SetParent (transform);
		anim_player_ik.gameObject.SetActive (false);
		
		scr_IK_Manager.transform.position = point_stand [t_pos].position;
		scr_IK_Manager.transform.rotation = point_stand [t_pos].rotation;

		Text_finish_position [t_pos].text = (t_pos + 1) + ".\n" + scores_player;
		
		t_pos = Get_finish_position (oponents_scores [0], scores_player, oponents_scores [1]);

		oponents_anim_human [0].Play ("Grounded");
		Debug.Log ("t_pos = " + t_pos);

		if (t_pos != 0)
			oponents_anim_human [0].Play ("Stomachache");
		else {
			oponents_anim_human [0].Play ("Joy");
			oponents_anim_human [0].SetFloat ("Joy_state", Random.Range (0, 4));
		}
		
		oponents_anim_human [0].GetComponent<IK_Manager_AI> ().base_IK.isTest_hand = false;
		oponents_anim_ik [0].gameObject.SetActive (false);
		
		oponents_anim_human [0].transform.position = point_stand [t_pos].position;
		oponents_anim_human [0].transform.rotation = point_stand [t_pos].rotation;
		
		Text_finish_position [t_pos].text = (t_pos + 1) + ".\n" + oponents_scores [0];
		
		t_pos = Get_finish_position (oponents_scores [1], scores_player, oponents_scores [0]);

		oponents_anim_human [1].Play ("Grounded");
		Debug.Log ("t_pos = " + t_pos);
		
		if (t_pos != 0)
			oponents_anim_human [1].Play ("Stomachache");
		else {
			oponents_anim_human [1].Play ("Joy");
			oponents_anim_human [1].SetFloat ("Joy_state", Random.Range (0, 4));
		}
		
		oponents_anim_human [1].GetComponent<IK_Manager_AI> ().base_IK.isTest_hand = false;
		oponents_anim_ik [1].gameObject.SetActive (false);
		
		oponents_anim_human [1].transform.position = point_stand [t_pos].position;
		oponents_anim_human [1].transform.rotation = point_stand [t_pos].rotation;
		
		Text_finish_position [t_pos].text = (t_pos + 1) + ".\n" + oponents_scores [1];

		// Aims camera 0's target one unit above the player's new standing spot.
		camera_manager.cameras [0].target.transform.position = scr_IK_Manager.transform.position + Vector3.up;

		yield return new WaitForSeconds (0.05f);
		
		// After a short wait, the opponent positions are set again using the same ranking.
		t_pos = Get_finish_position (oponents_scores [0], scores_player, oponents_scores [1]);
		oponents_anim_human [0].transform.position = point_stand [t_pos].position;
		
		
		t_pos = Get_finish_position (oponents_scores [1], scores_player, oponents_scores [0]);
		oponents_anim_human [1].transform.position = point_stand [t_pos].position;
		
		aSource_clapping.Play ();

		yield return new WaitForSeconds (6);
		
		Button_exit ();
	}

	/// <summary>
	/// Entry point from mission messages; any id other than "EnterCompetition" is ignored.
	/// </summary>
	public void Take_Message(string id_name)
	{
		if (id_name == "EnterCompetition") {
			if (isFirst_play) {
				camera_manager.Start_Lerp_Camera (1);
				coroutine_briefing = StartCoroutine (briefing ());
			} else {
				// Outside hours 19 and 20, a message is shown and later hidden by disable_message;
				// any earlier hide coroutine is stopped first, so only one runs.
				if (UI_element.time_world_h == 19 || UI_element.time_world_h == 20)
					Start_competition ();
				else {
					message_manager.cur_id_text = -1;
					message_manager.SendMessage_text (false, this, 0, false);
					if (temp_Coroutine != null)
						StopCoroutine (temp_Coroutine);

					temp_Coroutine = StartCoroutine (disable_message ());
				}
			}
		}
	}

	Coroutine temp_Coroutine;
	/// <summary>
	/// If this object is disabled while the hide timer is pending, the message is hidden at once,
	/// provided it still shows this mission's text.
	/// </summary>
	void OnDisable ()
	{
		if (temp_Coroutine != null) {
			StopCoroutine (temp_Coroutine);
			if (camera_manager.scr_UI_element &&
				camera_manager.scr_UI_element.text_message &&
				camera_manager.scr_UI_element.text_message.text == message_manager.message_sources [0].test_message_text) {
				camera_manager.scr_UI_element.text_message.transform.parent.GetComponent<Animator> ().Play ("Message_Disable");
				temp_Coroutine = null;
			}
		}
	}
	
	IEnumerator disable_message ()
	{
		yield return new WaitForSeconds (6);
		// Hides the message only if no other text has replaced it in the meantime.
		if (camera_manager.scr_UI_element.text_message.text == message_manager.message_sources [0].test_message_text) {
			camera_manager.scr_UI_element.text_message.transform.parent.GetComponent<Animator> ().Play ("Message_Disable");
			temp_Coroutine = null;
		}
	}

	
	Coroutine coroutine_briefing;
	int id_briefing;
	/// <summary>
	/// Called from the skip button. The first skip jumps from step 0 to step 1 of the briefing; a
	/// skip during step 1 ends the briefing and starts the round immediately.
	/// </summary>
	public void Skip_talk ()
	{
		StopCoroutine (coroutine_briefing);
		
		id_briefing++;
		if (id_briefing == 1) 
			coroutine_briefing = StartCoroutine (briefing ());
		else {
			camera_manager.Stop_Lerp_Camera (1);
			message_manager.Hide_Talking ();
			Start_competition ();
		}
	}
	
	/// <summary>
	/// Step 0 shows text 0 with the skip button for 6 seconds, then restarts itself as step 1. Step
	/// 1 shows text 1 for 6 seconds and starts the round. id_briefing is shared with Skip_talk,
	/// which advances it when skipping.
	/// </summary>
	IEnumerator briefing ()
	{
		if (id_briefing == 0) {
			message_manager.cur_id_text = 0;
			message_manager.SendMessage_text (false, this, 0, true);
			
			if (message_manager.button_skip) 
				message_manager.button_skip.gameObject.SetActive (true);

			yield return new WaitForSeconds (6);
			id_briefing++;
			coroutine_briefing = StartCoroutine (briefing ());
			yield break;
		}
		
		if (id_briefing == 1) {
			message_manager.cur_id_text = 1;
			message_manager.SendMessage_text (false, this, 0, true);

			yield return new WaitForSeconds (6);
			id_briefing++;
			
			camera_manager.Stop_Lerp_Camera (1);
			Start_competition ();
		}
	}
	
	/// <summary>
	/// Counts how many of the other two scores score_0 strictly beats, and returns 2 minus that
	/// count as the place. Example: 300 against 250 and 310 beats one, giving 1 (second). Ties beat
	/// no one, which is why Finish separates equal scores.
	/// </summary>
	int Get_finish_position (int score_0, int score_1, int score_2)
	{
		int t_pos = 2;
		if (score_0 > score_1)
			t_pos--;
		if (score_0 > score_2)
			t_pos--;
		
		return t_pos;
	}

	void Transform_UI (bool isTransform_To_Canvas)
	{
		if (isTransform_To_Canvas) {
			// Moves the panel into the HUD canvas beside the money text, scaled and centered; as
			// first sibling, the other HUD elements draw over it.
			panel_competition.SetParent (Camera.main.GetComponent<UI_element> ().text_player_money.transform.parent);
			panel_competition.SetSiblingIndex (0);
			panel_competition.localScale = new Vector3 (0.6250779f, 0.6250779f, 1);
			panel_competition.position = Vector3.zero;
			panel_competition.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
			panel_competition.gameObject.SetActive (true);
		} else {
			panel_competition.gameObject.SetActive (false);
			// Hides the panel and returns it under this object.
			panel_competition.SetParent (transform);
		}
	}

	/// <summary>
	/// Also called by pre_finish after the results. Restores the player camera, physics, input and
	/// controls, hides the opponents and destroys the audio objects made by Start_competition.
	/// </summary>
	public void Button_exit ()
	{
		finish_canvas.SetActive (false);
		Camera.main.GetComponent<Characteristic> ().Add_Characteristic (1, 0.03f);
		aSource_clapping.Stop ();
		StopCoroutine (coroutine_pre_finish);
		
		camera_manager.Stop_Lerp_Camera (0);

		camera_manager.scr_UI_element.anim_image_warp.Play ("Location_very_long_disable");
		Camera.main.GetComponent<PlayerCamera> ().enabled = true;
		
		scr_IK_Manager.anim.Play ("Empty_right_hand");
		scr_IK_Manager.GetComponent<Rigidbody> ().isKinematic = false;
		
		Camera.main.GetComponent<GameUI> ().isHide_Controls = false;
		scr_IK_Manager.GetComponent<ThirdPersonUserControl> ().isCanInput = true;
		
		finish_obj.SetActive (false);
		Transform_UI (false);
		
		oponents_anim_human [0].gameObject.SetActive (false);
		oponents_anim_human [1].gameObject.SetActive (false);
		
		finish_obj.SetActive (false);
		for (int i = 0; i < audio_sources_eat.Length; i++)
			Destroy (audio_sources_eat [i].gameObject);
		for (int i = 0; i < oponent_audioSource.Length; i++)
			Destroy (oponent_audioSource [i].gameObject);
		
		// A new best score pays 150 money and is saved as the record.
		if (scores_player > record) {
			UI_element scr_UI_element = Camera.main.GetComponent<UI_element> ();
			scr_UI_element.driving_licence_sources.sprite_buy_building = sprite_record;
			scr_UI_element.driving_licence_sources.name_buy_building = "你创造了新纪录: " + scores_player;

			scr_UI_element.Congratulation (6, 0, 0);
			scr_UI_element.Congratulation (3, 150, 0);
			PlayerPrefs.SetInt ("player_money", PlayerPrefs.GetInt ("player_money") + 150);
			PlayerPrefs.SetInt ("eat_comp_record", scores_player);
		}


		PlayerPrefs.SetString("id_complete_aim", "0204");
		// Moves world time to 21:01–21:44 (Random.Range(1, 45) gives 1 to 44), closing the contest
		// hours. On a first play the clock changes only if it was already within hours 19–20.
		if (!isFirst_play) {
			UI_element.time_world_h = 21;
			UI_element.time_world_m = Random.Range (1, 45);
		} else {
			if (UI_element.time_world_h == 19 || UI_element.time_world_h == 20) {
				UI_element.time_world_h = 21;
				UI_element.time_world_m = Random.Range (1, 45);
			}
		}
		// From now on, entry skips the briefing and checks the hours.
		isFirst_play = false;
	}

	/// <summary>
	/// When enabled, shows the food and places both opponents at their start points; when disabled,
	/// hides the food by shifting it 10 units back on local z.
	/// </summary>
	void Enable_disable_competition (bool isEnable)
	{
		if (isEnable) {
			food.transform.localPosition = Vector3.zero;

			if (!oponents_anim_human [0].gameObject.activeSelf)
				oponents_anim_human [0].gameObject.SetActive (true);
			if (!oponents_anim_human [1].gameObject.activeSelf)
				oponents_anim_human [1].gameObject.SetActive (true);

			oponents_anim_human [0].transform.position = point_stay_start [0].position;
			oponents_anim_human [0].transform.rotation = point_stay_start [0].rotation;
			
			oponents_anim_human [1].transform.position = point_stay_start [1].position;
			oponents_anim_human [1].transform.rotation = point_stay_start [1].rotation;
		} else
			food.transform.localPosition = new Vector3 (0, 0, -10);
	}
}
