using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the player between a street point and a room spawned 1000 units above, pairing the two
/// warp points so the way back works.
/// </summary>
public class Warp_Room_stealing : MonoBehaviour {
	// Для нападения на дом
	[HideInInspector]
	public GameObject player; // игрок
	[HideInInspector]
	public Transform Point1; // эта точка для возвращения с комнаты 2
	[HideInInspector]
	public Transform Point2; // эта точка для занесения в комнату 2 
	[HideInInspector]
	public Transform intermediate_Warp_Room;
	[HideInInspector]
	public Warp_Room_stealing Warp2; // ссылка на комнату 2 из комнаты 1
	[HideInInspector]
	public GameObject temp; // загруженная комната
	public string WarpName; // имя префаба комнаты
	private Animator anim_warp; // аниматор перехода
	[HideInInspector]
	public MeshRenderer Enter_Cicrle1; // меш рендер входного круга 
	[HideInInspector]
	public MeshRenderer Enter_Cicrle2; // меш рендер возвратного круга
	public bool isWarp; // флаг переноса
	[HideInInspector]
	public bool _resp; // флаг возрпата
	public int id_warp; // ид комнат
	public Transform[] cop_points; // точки для копов

	void Start () {
		Point1 = gameObject.transform;
		anim_warp = Camera.main.GetComponent<UI_element>().anim_image_warp;
		Enter_Cicrle1 = transform.GetChild(0).GetComponent<MeshRenderer>();
	}
	
	void Update () {
		// The arrival point re-arms only after the player moves 2 units away, so arriving does not
		// warp straight back.
		if(_resp && Vector3.Distance(player.transform.position, Point1.position) >= 2f){
			_resp = false;
			isWarp = true;
			Enter_Cicrle1.enabled = true;
		}
	}

	/// <summary>
	/// OnTrigger Enter
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerEnter(Collider other){
		if (isWarp & other.gameObject.tag == "Player") {
			player = other.gameObject;
			// Warp runs 0.3 s later so the transition animation covers the move.
			StartCoroutine("Warp_in_time",0.3f);
			anim_warp.Play ("Locate"); // Анимация перехода
		}
	}

	/// <summary>
	/// Перенос 
	/// </summary>
	void Warp(){
		if(isWarp){
			// An empty WarpName means Point2 is already a scene point and nothing is loaded.
			if(WarpName == string.Empty){
				player.transform.position = Point2.position;
				player.transform.rotation = Point2.rotation;
				MeshWarp2_Disabled();
				Warp2 = Point2.gameObject.GetComponent<Warp_Room_stealing>();
				Warp2.isWarp = false;
				Warp2._resp = true;
				Camera.main.GetComponent<GameUI>().mapUI.mini_map_black.gameObject.SetActive(false);
			}
			else{
				// The derived Warp_Room loads from Prefabs/Rooms and becomes the current room;
				// other warps record id_warp for the cops and load from Rooms_Stealing.
				if(this is Warp_Room){ // обычная комната становится текущей
					if(!temp)
						temp = Instantiate (Resources.Load ("Prefabs/Rooms/" + WarpName), transform.position + Vector3.up * 1000, Quaternion.identity) as GameObject;
					Camera.main.GetComponent<UI_element>().temp_room = temp;
				}
				else
					Mission_stealing.id_cops = id_warp;
				// The loaded room stays in temp and is reused on later warps until Destroy_room.
				if(!temp){
					temp = Instantiate (Resources.Load ("Prefabs/Rooms_Stealing/" + WarpName), new Vector3(gameObject.transform.position.x,gameObject.transform.position.y + 1000,gameObject.transform.position.z), Quaternion.identity) as GameObject;
				}
				if(!Point2)
					Point2 = temp.transform.FindChild ("WarpPoint");
				MeshWarp2_Disabled();
				if(!Warp2)
					Warp2 = Point2.gameObject.GetComponent<Warp_Room_stealing>();
				Warp2.isWarp = false;
				Warp2._resp = true;
				// The room's exit leads to intermediate_Warp_Room when set, otherwise back to this
				// trigger.
				if(intermediate_Warp_Room)
					Warp2.Point2 = intermediate_Warp_Room;
				else
					Warp2.Point2 = Point1;
				Warp2.player = this.player;
				player.transform.position = Point2.position;
				player.transform.rotation = Point2.rotation;
				Camera.main.GetComponent<GameUI>().mapUI.mini_map_black.gameObject.SetActive(true);
			}
			Camera.main.SendMessage ("Look_camera_forward");
		}
	}

	// Отключение круга входа у точки назначения
	public void MeshWarp2_Disabled(){
		if(!Enter_Cicrle2)
			Enter_Cicrle2 = Point2.Find("Enter_Circle").GetComponent<MeshRenderer>();
		Enter_Cicrle2.enabled = false;
	}

	// Задержка перехода по триггеру
	IEnumerator Warp_in_time(float timer){
		yield return new WaitForSeconds(timer);
		Warp ();
	}

	// Для вызова из события анимации
	public void Destroy_room(){
		// Destroys the room held by the paired warp, then frees assets that are no longer
		// referenced.
		Destroy(Warp2.temp);
		Resources.UnloadUnusedAssets();
	}
}
