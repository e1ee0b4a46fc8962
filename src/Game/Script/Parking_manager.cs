/*
 * Decides whether a vehicle is parked by casting a ray straight down from each probe point and
 * counting the hits, then drives a progress UI from that count. SetRayPoints sizes the hit buffer
 * to the number of points. Start caches the parent objects of the two fill images that
 * Update_parking toggles, so both must run before Update_parking. While every ray hits, a hold
 * timer fills toward three seconds and then the panel hides and the method returns false. Partial
 * coverage shows a smoothed percentage and resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Parking_manager : MonoBehaviour {
	const float max_timer = 3f;
	/// <summary>
	/// Returned by Update_parking: false once parking has completed or Hide_parking_panel ran, true
	/// otherwise.
	/// </summary>
	bool isWork;
	public LayerMask layerMask;
	Transform[] raycastPoint;

	/// <summary>
	/// Gives hits one slot per probe, so the full-coverage test compares against the new count;
	/// both bars restart empty.
	/// </summary>
	public void  SetRayPoints ( Transform[] _raycastPoint)	{
		raycastPoint = _raycastPoint;
		hits = new RaycastHit[raycastPoint.Length];
		image_parking.fillAmount = 0;
		image_parking_hold.fillAmount = 0;
	}
	[Header ("---Sources---")]
	public Image image_parking, image_parking_hold;
	public Text text_hold;
	public GameObject panel_parking;
	public Animator anim;


	string name_hold, name_complete;
	GameObject parking, parking_hold;
	/// <summary>
	/// Counts up only while every ray hits, and goes back to zero as soon as one misses.
	/// </summary>
	float timer;
	UI_element scr_UI_element;

	public void  Start ()	{
		name_hold    = SmartLocalization.LanguageManager.Instance.GetTextValue("Hold");// "Держите";
		name_complete = SmartLocalization.LanguageManager.Instance.GetTextValue("Completed");// "Завершено";
		panel_parking.SetActive (false);
		parking = image_parking.transform.parent.gameObject;
		parking_hold = image_parking_hold.transform.parent.gameObject;

		scr_UI_element =  Camera.main.GetComponent<UI_element> ();
		// SetParent keeps world values by default, so scale and anchored position are set again
		// after the move.
		panel_parking.transform.SetParent (scr_UI_element.text_player_money.transform.parent);
		panel_parking.transform.localScale = new Vector3(1, 1, 1);
		panel_parking.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -156);
	}
	[HideInInspector]
	public int hit_count;
	RaycastHit[] hits;
	public bool Update_parking ()	{
		Debug.Log ("Work in");
		hit_count = 0;
		for (int i = 0; i < raycastPoint.Length; i++)	{
			// Ray of length 5 going straight down, filtered by layerMask; the hit is stored at the
			// probe's own index.
			if (Physics.Raycast(raycastPoint[i].position, Vector3.down, out hits[i], 5, layerMask))	{
				hit_count++;
			}
		}
		if (hit_count == hits.Length)	{
			// The timer is not reset here, so further full-coverage calls keep returning false.
			if (timer >= max_timer)	{
				text_hold.text = name_complete;
				anim.Play ("Null");
				if (parking.activeSelf)	{
					parking.SetActive (false);
				}
				if (parking_hold.activeSelf)	{
					parking_hold.SetActive (false);
				}
				if (panel_parking.activeSelf)	{
					panel_parking.SetActive (false);
				}
				isWork = false;
			}	else	{
				image_parking.fillAmount = 1;
				text_hold.text = name_hold;
				anim.Play ("Blink");
				if (!parking.activeSelf)	{
					parking.SetActive (true);
				}
				if (!parking_hold.activeSelf)	{
					parking_hold.SetActive (true);
				}
				if (!panel_parking.activeSelf)	{
					panel_parking.SetActive (true);
				}
				timer += Time.deltaTime;
				// Example: after 1.5 s of full coverage the bar is 1.5 / 3 = 0.5.
				image_parking_hold.fillAmount = timer / max_timer;
				isWork = true;
			}
		}	else	{
			// With 4 probes and 3 hits the target is 0.75. The label shows the current eased fill,
			// not the target.
			image_parking.fillAmount = Mathf.Lerp(image_parking.fillAmount, 1f / raycastPoint.Length * hit_count, Time.deltaTime * 2);
			text_hold.text = ((int)(image_parking.fillAmount * 100)) + " %";
			if (anim.gameObject.activeInHierarchy)	{
				anim.Play ("Null");
			}
			if (!parking.activeSelf)	{
				parking.SetActive (true);
			}
			if (parking_hold.activeSelf)	{
				parking_hold.SetActive (false);
			}
			timer = 0;
			image_parking_hold.fillAmount = 0;
			// Under 1 % the panel hides, so it disappears after every ray misses instead of
			// showing "0 %".
			if (image_parking.fillAmount <= 0.01f)	{
				if (panel_parking.activeSelf)	{
					panel_parking.SetActive (false);
				}
			}	else 	if (!panel_parking.activeSelf)	{
				panel_parking.SetActive (true);
			}
			isWork = true;
		}
		return isWork;
	}
	public void  Hide_parking_panel ()	{
		anim.Play ("Null");
		if (parking.activeSelf)	{
			parking.SetActive (false);
		}
		if (parking_hold.activeSelf)	{
			parking_hold.SetActive (false);
		}
		if (panel_parking.activeSelf)	{
			panel_parking.SetActive (false);
		}
		isWork = false;
	}
}
