/*
 * Spawns a Resources prefab when the scene starts. When a collider carrying one of the reaction
 * tags enters its trigger, it spawns the competition prefab at the same position and rotation
 * under the same parent.
 */
using UnityEngine;

public class Competition_loader : MonoBehaviour
{
	public string[] reaction_tags;

	public string path_competition;

	public bool isDontDeactive;
	GameObject temp_create_obj;

	GameObject temp_start_create_obj;
	public string path_start_creation;
	public Vector3 pos_creation = Vector3.zero;
	public Vector3 rot_creation = Vector3.zero;

	void Start ()
	{
		temp_start_create_obj = Instantiate (Resources.Load (path_start_creation), pos_creation, Quaternion.Euler (rot_creation), transform.parent) as GameObject;
	}

	void OnTriggerEnter (Collider other)
	{
		for (int i = 0; i < reaction_tags.Length; i++) 
			Compare_ (i, other);
	}

	public void Compare_ (int i, Collider other)
	{
		if (other.gameObject.tag == reaction_tags [i]) {
			temp_create_obj = Instantiate (Resources.Load (path_competition), pos_creation, Quaternion.Euler (rot_creation), transform.parent) as GameObject;
			
			// Deactivating itself stops further triggers, so one entry spawns one competition
			// unless isDontDeactive is set.
			if (!isDontDeactive)
				gameObject.SetActive (false);
		}
	}
}
