using UnityEngine;

// Одежда на игроке по сохранениям: id_body0 - штаны, id_body1 - рубашка, id_header - головной убор
public class Player_body : MonoBehaviour {
	public GameObject[] pants, shirts, headers;

	public void Load_Clothes () {
		Put_on(pants, PlayerPrefs.GetInt("id_body" + 0));
		Put_on(shirts, PlayerPrefs.GetInt("id_body" + 1));
		for (int i = 0; i < headers.Length; i++)	{
			headers[i].SetActive(headers[i].name == PlayerPrefs.GetString("id_header"));
		}
	}

	void Put_on (GameObject[] items, int id_item) {
		for (int i = 0; i < items.Length; i++)	{
			items[i].SetActive(i == id_item);
		}
	}
}
