/*
 * Runs the noise meter of a stealing mission. Start sets the scene by thief level: in the
 * tutorial, victim, triggers and alarm are all off, and at higher levels the victim is away or the
 * alarm is off more often. Update fills the meter while the player moves and drains it while they
 * stand still. When it is full, the victim cowers, the police are called and a voice clip plays.
 * Take_Message codes from triggers and the lock change the rate or call the police directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Steal_noise : MonoBehaviour {

	private Rigidbody pl_Rigidbody; //Риджитбади игрока
	public float noise_value; // Значение шума
	public float noise_multipler; // Множитель шума
	public Animator anim_victim; // Аниматор объекта жертвы
	public Transform pos_victim; // Положение объекта жертвы
	private Image image_noice_line; // Иконка шума
	[HideInInspector]
	public bool isEnable_Cops; //Вызвана полиция
	public GameObject[] triggers; // Объекты распознавания приближения
	public GameObject signalling;  // Объект сигнализации
	private bool isTuttorial; // Нужен для запуска режима обучения
	private bool isVictim_in_home = true; // Жертва налицо

	/// <summary>
	/// Инициализация
	/// </summary>
	void Start () {
		image_noice_line = Mission_stealing.noise_line;
		pl_Rigidbody = Mission_stealing.anim_player.GetComponent<Rigidbody>();
		//Выставление задачи для играющего
		int thiefLvl = PlayerPrefs.GetInt("Thieflvl");
		// Odds by level, using Random.Range(0,4), which gives 0..3. Level 1: victim away 1 in 4,
		// alarm always off. Level 2: victim away 1 in 4, alarm off 2 in 4. Level 3: victim away 3
		// in 4, alarm off 3 in 4.
		if(thiefLvl == 0){
			for(int i = 0; i < triggers.Length; i++)
				triggers[i].SetActive(false);
			anim_victim.gameObject.SetActive(false);
			signalling.SetActive(false);
			isTuttorial = true;
		}
		else if(thiefLvl == 1){
			int rand = Random.Range(0,4);
			if(rand == 0){
				for(int i = 0; i < triggers.Length; i++)
					triggers[i].SetActive(false);
				anim_victim.gameObject.SetActive(false);
				isVictim_in_home = false;
				signalling.SetActive(false);
			}
			else
				signalling.SetActive(false);
		}
		else if(thiefLvl == 2){
			int rand = Random.Range(0,4);
			if(rand == 0){
				for(int i = 0; i < triggers.Length; i++)
					triggers[i].SetActive(false);
				anim_victim.gameObject.SetActive(false);
				isVictim_in_home = false;
			}
			int rand2 = Random.Range(0,4);
			if(rand2 < 2)
				signalling.SetActive(false);
		}
		else if(thiefLvl == 3){
			int rand = Random.Range(0,4);
			if(rand < 3){
				for(int i = 0; i < triggers.Length; i++)
					triggers[i].SetActive(false);
				anim_victim.gameObject.SetActive(false);
				isVictim_in_home = false;
			}
			int rand2 = Random.Range(0,4);
			if(rand2 < 3)
				signalling.SetActive(false);
		}
	}
	
	void Update () {
		// No noise builds in the tutorial, after the police are called, or while the multiplier is
		// 0, which message -2 sets.
		if(!isTuttorial && !isEnable_Cops && noise_multipler > 0){
			if(pl_Rigidbody){
				if(pl_Rigidbody.velocity.magnitude > 0.3f){
					// MoveTowards caps each step at deltaTime × multiplier. At speed 5 and
					// multiplier 1 the target is only 0.0015 higher, so the meter rises by that
					// much per frame at usual frame times.
					if(noise_value < 1)
						noise_value = Mathf.MoveTowards(noise_value,noise_value + 0.001f * pl_Rigidbody.velocity.magnitude * 0.3f * noise_multipler, Time.deltaTime * noise_multipler);
				}
				else if(noise_value > 0)
					noise_value = Mathf.MoveTowards(noise_value,noise_value - 0.01f, Time.deltaTime * 0.4f);
			}
			if(!image_noice_line.gameObject.activeInHierarchy)
				image_noice_line.transform.parent.gameObject.SetActive(true);
			image_noice_line.fillAmount = noise_value;
			// A full meter is a one-shot event, because isEnable_Cops stops further updates.
			if(noise_value >= 1){
				anim_victim.transform.position = pos_victim.position;
				anim_victim.transform.rotation = pos_victim.rotation;
				anim_victim.Play("Cowering");
				isEnable_Cops = true;
				Mission_stealing.isEnable_cops = true;
				image_noice_line.transform.parent.gameObject.SetActive(false);
				// Moves the meter's container under this object, so it leaves its former UI
				// parent.
				image_noice_line.transform.parent.parent = transform;
				//Инициализация AudioSource
				AudioSource asource = gameObject.AddComponent<AudioSource>();
				asource.loop = false;
				asource.volume = 0.7f;
				asource.dopplerLevel = 0;
				asource.playOnAwake = false;
				asource.clip = Resources.Load("Sounds/Humans/Voice/call_police") as AudioClip;
				asource.Play();
			}
		}
	}

	/// <summary>
	/// Приём сообщения о состоянии жертвы
	/// </summary>
	/// <param name="id_message">Тип сообщения</param>
	public void Take_Message(float id_message){
		// The tutorial ignores every message. Codes above 0 double the rate, -2 silences the meter
		// and disables the triggers, -1 resets it and re-enables them, and -3 restores rate 1.
		// These apply only while the victim is home.
		if(!isTuttorial){
			if(isVictim_in_home){
				if(id_message > 0)
					noise_multipler = 2;
				else if(id_message == -2){
					noise_multipler = 0;
					noise_value = 0;
					if(image_noice_line.gameObject.activeInHierarchy)
						image_noice_line.transform.parent.gameObject.SetActive(false);
					for(int i = 0; i < triggers.Length; i++)
						triggers[i].SetActive(false);
				}
				else if(id_message == -1){
					noise_multipler = 1;
					noise_value = 0;
					if(!image_noice_line.gameObject.activeInHierarchy)
						image_noice_line.transform.parent.gameObject.SetActive(true);
					for(int i = 0; i < triggers.Length; i++)
						triggers[i].SetActive(true);
				}
				else if(id_message == -3)
					noise_multipler = 1;
			}
				// -102 comes from the alarm timer running out and calls the police even when the
				// victim is away, but it plays no voice clip.
				if(id_message == -102){
					anim_victim.transform.position = pos_victim.position;
					anim_victim.transform.rotation = pos_victim.rotation;
					anim_victim.Play("Cowering");
					isEnable_Cops = true;
						image_noice_line.transform.parent.gameObject.SetActive(false);
						image_noice_line.transform.parent.parent = transform;
					Mission_stealing.isEnable_cops = true;
				}
		}
	}
}
