using UnityEngine;

// Руки и анимации NPC
public class IK_Manager_AI : MonoBehaviour {

	[System.Serializable]
	public class Base_IK {
		public bool isTest_hand;
	}

	public Base_IK base_IK;
	public Transform pick_Up_Point;		// точка в руке для объекта
	[HideInInspector]
	public GameObject t_obj;			// объект в руках
	Transform t_obj_parent;

	// Анимация ожидания по имени
	public void Take_message (string name_anim) {
		GetComponent<Animator>().Play(name_anim);
	}

	public void Take_obj (GameObject obj) {
		t_obj = obj;
		t_obj_parent = obj.transform.parent;
		obj.transform.SetParent(pick_Up_Point);
		obj.transform.localPosition = Vector3.zero;
	}

	// isBack - вернуть объект туда, откуда он взят
	public void Drop_obj (bool isBack) {
		if (!t_obj) return;
		t_obj.transform.SetParent(isBack ? t_obj_parent : null);
		t_obj = null;
	}
}
