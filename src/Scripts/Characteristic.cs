/*
 * Adds to a saved body stat in PlayerPrefs, capped at 1: index 0 is Muscles, 1 is Fat, and any
 * other index throws.
 */
using UnityEngine;

// Характеристики тела игрока: 0 - мышцы, 1 - жир
public class Characteristic : MonoBehaviour {
	string[] keys = { "Muscles", "Fat" };

	public void Add_Characteristic (int id_characteristic, float value) {
		PlayerPrefs.SetFloat(keys[id_characteristic], System.Math.Min(1f, PlayerPrefs.GetFloat(keys[id_characteristic]) + value));
	}
}
