/*
 * Runs a break-in point. Entering the trigger shows the action button, and pressing it loads a
 * lock mini-game prefab chosen by break_type. Update then polls the prefab's finish or fail flags,
 * and Deactive_me pays out, notifies message_taker, restores the camera and lighting, destroys the
 * prefab and disables this object. For code locks, Take_Message("active") starts an alarm
 * countdown that pulses the signalling material. If the countdown runs out, the noise object is
 * sent -102.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ray_trigger_breaking_lock : MonoBehaviour {
	/// <summary>
	/// Picks the Resources path that Start assigns to path_load.
	/// </summary>
	public enum Breack_type {
		b_lock, b_code,b_safe_code
	}
		 public enum Hyman_type {
		pedestrian, builder
	}
	public Breack_type break_type; //Тип мини-игры, что открывается
	public LayerMask mask; // Слои
	public MeshRenderer meshRenderer; //Мэш рендерер замка
	public float refresh_time; // Время обновления
	private float timer; // Таймер обновления
	public Button button_action; // Кнопка действия
	private bool isLoaded; // Объект для мини-игры был загружен
	[HideInInspector]
	public GameObject load_object;// Объект загруженный для мини-игры
	public Rigidbody rigidbody_door; // Риджитбади двери
	private Transform last_detect; //Последний обнаруженный объект
	private string path_load; // Путь к объекту для мини-игры
	[Header("Only one object")] // Только для одного объекта
	public bool isDetect_Exit;
	public Collider col_old; // Коллайдер двери
	private Vector3 halfDimention;
	private Breaking_lock scr_Breaking_lock; // скрипт мини-игры
	private Hacking scr_Hacking; // скрирп мини-игры
	private Breaking_scroll_lock scr_Breaking_scroll_lock;// скрипт мини-игры
	private UI_element scr_UI_element; //скрипт для объектов интерфейса
	public GameObject message_taker; // объект для передачи сообщения
	
	public Timer_manager timer_signalling;

	public int refresh_timer_count; // Остчетчик обновления таймера

	public Material signalling_material; // Материал сигнализации
	private bool is_a_down_signaling_mat; // Вверх или вниз увеличивает прозрачность для сигнализации
	private bool isTimer_to_signal; // Таймер запущен
	public AudioClip[] clips; //Семплы
	public AudioSource aSource; // Проигрыватель
	private bool isReady_disable_time_color; // Смена дня/ночи уже была отключена до взлома
	public GameObject message_taker_steal_noice; // объект для передачи сообщения о шуме
	private Collider[] colliders = new Collider[1];
	private bool isTrigger_Stay; // Персонаж стоит внутри триггера
	public bool isTuttorial;
	[HideInInspector]
	public bool isTuttorial_fail;
	public bool isDisable_time_color = true; // Нужно отключать смену времени дня/ночи на период взлома

	// Use this for initialization
	void Start () {
		// Falls back to the shared action button when none is assigned in the inspector.
		if(!button_action)
			button_action = Mission_stealing.button_action_stealing;
		// Code locks borrow the shared message text for their timer; its first grandchild must
		// carry both a Text and an Animator.
		if(break_type == Breack_type.b_code && !timer_signalling.text_timer){
			timer_signalling.text_timer = Mission_stealing.text_message;
			timer_signalling.text_add_time = Mission_stealing.text_message.transform.GetChild(0).GetChild(0).GetComponent<Text>();
			timer_signalling.anim_add_time = Mission_stealing.text_message.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
		}
		scr_UI_element = Camera.main.GetComponent<UI_element>();
		if(break_type == Breack_type.b_lock)
			path_load = "Prefabs/Rooms/Lock";
		else if(break_type == Breack_type.b_code)
			path_load = "Prefabs/Rooms/Lock_code";
		if(break_type == Breack_type.b_safe_code)
			path_load = "Prefabs/Rooms/Lock_safe_code";
		halfDimention = transform.localScale / 2;
	}
	
	// Update is called once per frame
	void Update () {
		// Exactly one mini-game script is checked, in the order lock, hacking, scroll lock.
		if(load_object){
			if(scr_Breaking_lock){
				if(scr_Breaking_lock.isFinish){
					if(rigidbody_door){
						// The door is released to physics and, if col_old is set, pushed along its
						// forward axis with a force of 1000.
						rigidbody_door.isKinematic = false;
						if(col_old)
							rigidbody_door.AddForce(col_old.transform.forward * 1000);
					}
					// A mask of -1 restores every layer, undoing the 0 that Button_action sets for
					// plain locks.
					Camera.main.cullingMask = -1;
					Deactive_me();
				}
			}
			else if(scr_Hacking){
				if(scr_Hacking.isFinish){
					isTimer_to_signal = false;
					timer_signalling.text_timer.gameObject.SetActive(false);
					Deactive_me();
				}
				// Failing a hack calls the cops outside the tutorial; in the tutorial it only
				// raises isTuttorial_fail. Both paths end the mini-game.
				if(scr_Hacking.isFail){
					if(!isTuttorial){
						Deactive_me();
						Mission_stealing.isEnable_cops = true;
					}
					else{
						isTuttorial_fail = true;
						Deactive_me();
					}
				}
			}
			else if(scr_Breaking_scroll_lock){
				if(scr_Breaking_scroll_lock.isFinish)
					Deactive_me();
			}
		}
		else if(isLoaded){
			if(isTrigger_Stay)
				Transform_UI(true);
			isLoaded = false;
			scr_UI_element.player.GetComponent<IK_Manager>().is_can_pick_up = false;
			Camera.main.cullingMask = -1;
			if(!isReady_disable_time_color && isDisable_time_color)
				scr_UI_element.Enable_change_light(true);
		}
		if(isTimer_to_signal){
			if(timer_signalling.Update_timer()){
				Lerp_colors();
				if(Mission_stealing.isEnable_cops)
					timer_signalling.isStartTimer = false;
				// One-time bonus, guarded by refresh_timer_count: once the hack reaches
				// connection_state 2, time is added by thief level. For example, Thieflvl 2 adds
				// 220; level 3 and higher add 180.
				if(refresh_timer_count == 0 && scr_Hacking && scr_Hacking.class_hack_pone_code.connection_state == 2){
					float time_add = 0;
					int thiefLvl = PlayerPrefs.GetInt("Thieflvl");
					if(thiefLvl == 0)
						time_add = 310;
					else if(thiefLvl == 1)
						time_add = 280;
					else if(thiefLvl == 2)
						time_add = 220;
					else
						time_add = 180;
					timer_signalling.Add_time(time_add);
					refresh_timer_count = 1;
					if(aSource){
						// Swaps to the second clip without looping, or stops the sound if only one
						// clip exists.
						if(clips.Length > 1){
							aSource.clip = clips[1];
							aSource.Play();
							aSource.loop = false;
						}
						else
							aSource.Stop();
					}
					// Stops the timer's pulse animation and resets its scale.
					timer_signalling.text_timer.GetComponent<Animator>().Play("Null");
					timer_signalling.text_timer.GetComponent<Animator>().enabled = false;
					timer_signalling.text_timer.transform.localScale = new Vector3(1,1,1);
				}
			}
			else{
				// The countdown has ended. -102 makes the noise object's victim call the police,
				// and the trigger then hides its button and disables itself.
				if(message_taker_steal_noice)
					message_taker_steal_noice.SendMessage("Take_Message",-102f);
				Transform_UI(false);
				gameObject.SetActive(false);
			}
		}
		// The tutorial code lock pulses the alarm all the time, even without a countdown.
		if(break_type == Breack_type.b_code && isTuttorial)
			Lerp_colors();
	}

	//Изменение сияния сигнализации
	void Lerp_colors(){
		// Ping-pongs the alpha between 0.35 and 0.8. Because the Lerp only approaches its target,
		// the direction flips at 0.38 and 0.78 instead.
		if(is_a_down_signaling_mat){
			signalling_material.SetColor("_TintColor", new Color(255,0,0, Mathf.Lerp(signalling_material.GetColor("_TintColor").a,0.35f, Time.deltaTime * 8)));
			if(signalling_material.GetColor("_TintColor").a < 0.38f)
				is_a_down_signaling_mat = false;
		}
		else{
			signalling_material.SetColor("_TintColor", new Color(255,0,0, Mathf.Lerp(signalling_material.GetColor("_TintColor").a,0.8f, Time.deltaTime * 8)));
			if(signalling_material.GetColor("_TintColor").a > 0.78f)
				is_a_down_signaling_mat = true;
		}
	}

	//Завершение мини-игры и отключение триггера
	void Deactive_me(){
		// The integer Random.Range excludes its upper bound, so a safe pays 20 to 119.
		if(break_type == Breack_type.b_safe_code)
			PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + Random.Range(20,120));
		if(message_taker && message_taker.activeInHierarchy)
			message_taker.SendMessage("Take_Message", "active");
		if(timer_signalling.text_timer)
			timer_signalling.isStartTimer = false;
		Camera.main.SendMessage("Button_look_camera_forward", 1);
		// isReady_disable_time_color records whether day/night was already off, so it is only
		// turned back on here if this trigger turned it off.
		if(!isReady_disable_time_color && isDisable_time_color)
			scr_UI_element.Enable_change_light(true);
		Destroy(load_object);
		gameObject.SetActive(false);
	}

	//Триггер - вход
	void OnTriggerEnter(Collider other){
		if(other.tag  == "Player")
			Send_Messages(1);
		if(meshRenderer && other.tag == "Player")
			meshRenderer.enabled = true;
	}

	//Триггер - выход
	void OnTriggerExit(Collider other){
		if(other.tag == "Player")
			Send_Messages(0);
		if(meshRenderer && other.tag == "Player")
			meshRenderer.enabled = false;
	}

	//Активация кнопки действия
	public void Send_Messages(int id_trigger) {
		// 1 means the player entered; any other value is treated as leaving.
		if (id_trigger == 1)
		{
			isTrigger_Stay = true;
			Transform_UI(true);
		}
		else
		{
			isTrigger_Stay = false;
			Transform_UI(false);
		}
	}

	//Нажатие кнопки действия
	public void Button_action(){
		// The prefab at path_load is expected to carry one of the three mini-game scripts, and
		// Update's polling depends on which one is found.
		load_object = Instantiate(Resources.Load(path_load)) as GameObject;
		scr_Breaking_lock = load_object.GetComponent<Breaking_lock>();
		scr_Hacking = load_object.GetComponent<Hacking>();
		scr_Breaking_scroll_lock = load_object.GetComponent<Breaking_scroll_lock>();
		scr_UI_element.player.GetComponent<IK_Manager>().Button_Down();
		if(scr_Breaking_lock && isTuttorial){
			load_object.SendMessage("Active_tuttorial");
		}
		if(break_type == Breack_type.b_lock)
			Camera.main.cullingMask = 0;
		if(scr_Hacking)
			scr_Hacking.class_hack_pone_code.timer_manager = timer_signalling;
		// Must run before the lighting is disabled, so the earlier state is captured.
		isReady_disable_time_color = !scr_UI_element.isDayColorEdit;
		if(isDisable_time_color & !isReady_disable_time_color){
			scr_UI_element.Enable_change_light(false);
		}
		isLoaded = true;
		Transform_UI(false);
	}

	//Показ или скрытие кнопки действия
	void Transform_UI(bool isTransform_To_Canvas){
		if(isTransform_To_Canvas){
			button_action.gameObject.SetActive(true);
			// Hiding removes every listener on the shared button, and showing adds this trigger's
			// handler again.
			button_action.onClick.AddListener(()=> {Button_action();});
				}
		else{
			button_action.onClick.RemoveAllListeners();
			button_action.gameObject.SetActive(false);
		}
	}

	public void Take_Message(string id_name){
		// Ignored unless a timer text exists. The alarm loops clip 0, and the integer Random.Range
		// gives a 15 to 24 second countdown.
		if(id_name == "active" && timer_signalling.text_timer){
			isTimer_to_signal = true;
			if(aSource){
				if(clips.Length > 0){
					aSource.clip = clips[0];
					aSource.loop = true;
				}
				aSource.Play();
			}
			timer_signalling.text_timer.gameObject.SetActive(true);
			timer_signalling.StartTimer(true, Random.Range(15,25));
		}
	}
}
