using UnityEngine;

// Руки игрока: точки IK и подбор предметов
public class IK_Manager : MonoBehaviour {
	public Animator anim;
	public Transform pick_Up_Point;		// точка в руке для подобранного объекта
	[HideInInspector]
	public Transform IK_Goal_Stealing_LH, IK_Goal_Stealing_RH;
	[HideInInspector]
	public bool isEnable_hand;			// руки тянутся к целям IK
	[HideInInspector]
	public bool is_can_pick_up;			// рядом есть что подобрать

	// Опустить руки
	public void Button_Down () {
		isEnable_hand = false;
		anim.Play("Empty_right_hand");
	}
}
