using UnityEngine;

public class Message_repeater : MonoBehaviour {

	// Объект, которому будет отправлено сообщение
	public GameObject massage_taker;
	// имя функции, куда будет отправлено сообщение
	public string name_taker;

	/// <summary>
	/// Lets a UI event pass an int to the method named by name_taker.
	/// </summary>
	public void SendMessage_Int (int i){
		massage_taker.SendMessage (name_taker, i);
	}
}
