using UnityEngine;

// Скрипт для сброса подъема рук
public class OnDisabe_hands_up : MonoBehaviour {
	public GameUI scr_GameUI; // Usefull link to GameUI

	/// <summary>
	/// Resets hand pickup with 0 on disable, if GameUI is linked.
	/// </summary>
	void OnDisable () {
		if(scr_GameUI)
			scr_GameUI.Anim_Pickup_hands(0);
	}
}
