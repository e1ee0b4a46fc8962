/*
 * Fills a room entry's label and icon, using a localized name when a key is set, and registers
 * itself with Room_customizer when its button fires with id 1.
 */
using UnityEngine;

public class Room_Sources : MonoBehaviour
{
	public string name_room;
	public string key_localization;

	public Type_apartment_room type_room = Type_apartment_room.bedroom;

	public UnityEngine.UI.Text text_name_room;
	public GameObject flor;
	public GameObject panel_object;
	public UnityEngine.UI.Image icon_room;
	public Sprite sprite_room;

	public Transform instance_place;
	public Transform camera_rot_place;

	// Use this for initialization
	void Start ()
	{
		if (key_localization != string.Empty)
			name_room = SmartLocalization.LanguageManager.Instance.GetTextValue (key_localization);

		text_name_room.text = name_room;
		icon_room.sprite = sprite_room;
	}

	public void Button_event (int id_button)
	{
		// Other button ids are ignored.
		if (id_button == 1) {
			Room_customizer.Add_Room_Sources (this);
		}
	}
}
