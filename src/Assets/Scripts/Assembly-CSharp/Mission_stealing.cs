using UnityEngine;
using UnityEngine.UI;

// Кража: общие ссылки для скриптов ограбления
public class Mission_stealing : MonoBehaviour {
	public static int id_cops;				// ид дома, куда едут копы
	public static bool isEnable_cops;		// полиция вызвана
	public static Image noise_line;			// полоса шума
	public static Animator anim_player;		// аниматор игрока
	public static Button button_action_stealing;	// кнопка действия (взлом)
	public static Text text_message;		// текст сообщений (таймер)

	public Image noise_line_source;
	public Animator anim_player_source;
	public Button button_action_stealing_source;
	public Text text_message_source;

	void Awake () {
		noise_line = noise_line_source;
		anim_player = anim_player_source;
		button_action_stealing = button_action_stealing_source;
		text_message = text_message_source;
		isEnable_cops = false;
	}
}
