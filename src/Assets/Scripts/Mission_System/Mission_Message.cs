/*
 * Shows mission texts in sequence: each SendMessage_text call moves to the next entry, fetches its
 * text by localization key, writes it into the talking or message Text of the main camera's
 * UI_element and activates that Text's parent. The hide methods deactivate those parents.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

// Тексты миссии по порядку: сообщение или разговор
[System.Serializable]
public class Mission_Message {

	[System.Serializable]
	public class Message_source {
		public string key_localization;
		[HideInInspector]
		public string test_message_text;	// показанный текст
	}

	public Message_source[] message_sources;
	[HideInInspector]
	public int cur_id_text = -1;
	public Button button_skip;
	public Text text_skip;

	// Следующий текст; isTalking - в окне разговора, иначе сообщением
	public void SendMessage_text (bool isHide, MonoBehaviour scr_sender, int id_sound, bool isTalking) {
		// cur_id_text starts at -1, so the first call shows entry 0; a call past the last entry
		// throws.
		cur_id_text++;
		Message_source source = message_sources[cur_id_text];
		source.test_message_text = LanguageManager.Instance.GetTextValue(source.key_localization);
		Text text = Text_target(isTalking);
		text.text = source.test_message_text;
		text.transform.parent.gameObject.SetActive(true);
	}

	public void Hide_Message () {
		Text_target(false).transform.parent.gameObject.SetActive(false);
	}

	public void Hide_Talking () {
		Text_target(true).transform.parent.gameObject.SetActive(false);
	}

	Text Text_target (bool isTalking) {
		UI_element scr_UI_element = Camera.main.GetComponent<UI_element>();
		return isTalking ? scr_UI_element.text_talking : scr_UI_element.text_message;
	}
}
