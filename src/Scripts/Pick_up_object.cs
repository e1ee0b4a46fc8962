using UnityEngine;

// Предмет, который можно подобрать
public class Pick_up_object : MonoBehaviour {
	public Type_pick_Obj type;
}
