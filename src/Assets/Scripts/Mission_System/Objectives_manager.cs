/*
 * Keeps aim slots and the player's needs: Start loads hunger, energy and mood from PlayerPrefs.
 * Each addition goes through PlayerPrefs first and is then read back into the field, so the field
 * and the saved value agree.
 */
using UnityEngine;
using UnityEngine.UI;

// Цели и потребности игрока (голод, энергия, настроение)
public class Objectives_manager : MonoBehaviour {

	[System.Serializable]
	public class Aim_source {
		public Image image_aims;
		[HideInInspector]
		public int id_aim, count;
	}

	[System.Serializable]
	public class Needs {
		public Image image_mood_glow;
		[HideInInspector]
		public float amount_hungry, amount_energy, amount_mood;
	}

	public Aim_source[] aim_sources;
	public Needs needs;
	[HideInInspector]
	public bool isRemoving_needs = true;	// можно убирать значки за границу миникарты

	void Start () {
		needs.amount_hungry = PlayerPrefs.GetFloat("amount_hungry");
		needs.amount_energy = PlayerPrefs.GetFloat("amount_energy");
		needs.amount_mood = PlayerPrefs.GetFloat("amount_mood");
	}

	// Цель id_aim в ячейке id_place, нужно count раз
	public void Take_aim (int id_aim, int id_place, int count) {
		// id_place selects the slot and must be within aim_sources.
		aim_sources[id_place].id_aim = id_aim;
		aim_sources[id_place].count = count;
		aim_sources[id_place].image_aims.gameObject.SetActive(true);
	}

	public void Add_hungry (float value) {
		needs.amount_hungry = Add_need("amount_hungry", value);
	}

	public void Add_energy (float value) {
		needs.amount_energy = Add_need("amount_energy", value);
	}

	float Add_need (string key, float value) {
		// Only the top is capped: 0.8 plus 0.5 saves 1, while a negative value can take a need
		// below 0.
		PlayerPrefs.SetFloat(key, System.Math.Min(1f, PlayerPrefs.GetFloat(key) + value));
		return PlayerPrefs.GetFloat(key);
	}
}
