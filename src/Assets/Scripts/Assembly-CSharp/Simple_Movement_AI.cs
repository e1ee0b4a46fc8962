/*
 * Moves an NPC straight at its target by speed times frame time while isMove is set, with Forward
 * at 1; once within one step it snaps onto the target, stops, sets Forward to 0 and sends
 * "exam_on" once to the object given to Take_message_trigger.
 */
using UnityEngine;

// Простое движение NPC к цели
public class Simple_Movement_AI : MonoBehaviour {
	public Animator anim;
	public Transform target_move;
	public float speed = 1.5f;
	[HideInInspector]
	public bool isMove;
	GameObject message_trigger;		// кому сообщить о приходе

	void Update () {
		if (!isMove || !target_move) return;
		Vector3 dir = target_move.position - transform.position;
		float step = speed * Time.deltaTime;
		if (dir.magnitude > step) {
			transform.position = transform.position + dir / dir.magnitude * step;
			anim.SetFloat("Forward", 1);
			return;
		}
		transform.position = target_move.position;
		isMove = false;
		anim.SetFloat("Forward", 0);
		if (message_trigger) message_trigger.SendMessage("Take_Message", "exam_on");
		message_trigger = null;
	}

	public void Take_message_trigger (GameObject obj) {
		message_trigger = obj;
	}
}
