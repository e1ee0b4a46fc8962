/*
 * Places hotel lobby characters at random when the scene starts. Between world hours 6.5 and 21,
 * visitors 1 and 2 each appear on a coin flip, and each active visitor from 0 to 2 gets a sitting
 * animation; outside those hours all three are hidden. Then either the talking pair 3 and 4 is
 * placed at a random point, or visitor 5 appears on the phone.
 */
using UnityEngine;

public class Hotel : MonoBehaviour
{
	public Animator[] anim_visitors;
	public Transform[] visitor_random_points;
	UI_element scr_UI_element;
	void Start () 
	{
		scr_UI_element = Camera.main.GetComponent<UI_element> ();
		// The single & evaluates both sides; the bounds are exclusive, so hour 6.5 itself counts
		// as night.
		if (UI_element.time_world_h > 6.5f & UI_element.time_world_h < 21f) 
		{
			anim_visitors [1].gameObject.SetActive (Random.Range (0, 2) == 1 ? true : false);
			anim_visitors [2].gameObject.SetActive (Random.Range (0, 2) == 1 ? true : false);
			if (anim_visitors [0].gameObject.activeSelf)
				anim_visitors [0].SendMessage ("Take_message", Random.Range (0, 2) == 1 ? "BenchSittingIdle" : "OfficeSittingReadingLeanBackIdle");
			if (anim_visitors [1].gameObject.activeSelf)
				anim_visitors [1].SendMessage ("Take_message", Random.Range (0, 2) == 1 ? "BenchSittingIdle" : "OfficeSittingReadingLeanBackIdle");
			if (anim_visitors [2].gameObject.activeSelf)
				anim_visitors [2].SendMessage ("Take_message", Random.Range (0, 2) == 1 ? "BenchSittingIdle" : "OfficeSittingReadingLeanBackIdle");
		}
		else 
		{
			anim_visitors [0].gameObject.SetActive (false);
			anim_visitors [1].gameObject.SetActive (false);
			anim_visitors [2].gameObject.SetActive (false);
		}	
		// Unlike the sitting visitors, this choice does not depend on the hour.
		if (Random.Range (0, 2) == 1) 
		{
			anim_visitors [3].gameObject.SetActive (true);
			anim_visitors [4].gameObject.SetActive (true);
			// visitor_random_points must be non-empty; only visitor 3's parent is moved to the
			// chosen point.
			Transform visitor_point = visitor_random_points [Random.Range (0, visitor_random_points.Length)];
			anim_visitors [3].transform.parent.position = visitor_point.position;
			anim_visitors [3].transform.parent.rotation = visitor_point.rotation;
			anim_visitors [3].Play ("Talk_cycle_0");
			anim_visitors [4].SendMessage ("Take_message", "CoffeeIdle");
		} 
		else 
		{
			// This branch leaves visitors 3 and 4 in their scene state rather than deactivating
			// them.
			anim_visitors [5].gameObject.SetActive (true);
			anim_visitors [5].SendMessage ("Take_message", "PhoneIdle");
		}
	}
	
	void Update () 
	{
		
	}
}
