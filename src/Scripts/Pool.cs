using UnityEngine;

// Пул объектов по имени (на главной камере)
public class Pool : MonoBehaviour {
	public GameObject[] objects;

	public GameObject Instantiate_obj (string name_obj) {
		for (int i = 0; i < objects.Length; i++)	{
			if (objects[i].name == name_obj) return Instantiate(objects[i]) as GameObject;
		}
		return null;
	}
}
