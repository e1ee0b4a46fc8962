/*
 * Applies saved options when the scene starts: a sound setting of 0 disables the main camera's
 * AudioListener, and the stored traffic density becomes the spawner's Amount.
 */
using UnityEngine;

public class Options_loader : MonoBehaviour {

	void Start () {
		if(PlayerPrefs.GetInt("option_sound") == 0){
			Camera.main.GetComponent<AudioListener>().enabled = false;
		}
		else{
			Camera.main.GetComponent<AudioListener>().enabled = true;
		}
		GetComponent<TSTrafficSpawner>().Amount =PlayerPrefs.GetInt("option_traf_dencity");
	}
}
