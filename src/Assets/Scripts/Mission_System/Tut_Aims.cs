using UnityEngine;
using System.Collections;

/// <summary>
/// Класс отвечает за обучение прохождение, информируете об создании целей игрока для выйгрышей и прогресса игрок.
/// </summary>
public class Tut_Aims : MonoBehaviour
{
	// Ссылка на скрипт элемента интерфейса.
	private UI_element scr_UI_element;

	// Ссылка на скрипт отслеживания целей.
	private Objectives_manager scr_Objectives_manager;

	// Ссылка на скрипт элемента интерфейса.
	private GameUI scr_GameUI;


	// Индификатор текущего шага.
	private int cur_step;


	// Указатель - рука.
	public Transform tutorial_hand;

	// Указатель - круг.
	public Transform tutorial_circle;

	// Класс управления смс сообщений.
	public Mission_Message message_manager;


	// Переменная при которой отображаются смс сообщения.
	private float timer_message;



	/// <summary>
	/// Вызывается перед первым кадром.
	/// </summary>
	private void Start() {
		// Получаем ссылку на скрипты из " Camera.main ".
		scr_GameUI = Camera.main.GetComponent<GameUI>();
		// Both scripts live on the main camera, and Start depends on it having GameUI and
		// UI_element.
		scr_UI_element = Camera.main.GetComponent<UI_element>();

		// Получаем ссылку на скрипт " Objectives_manager ".
		scr_Objectives_manager = scr_GameUI.panels.miniMap.transform.GetComponentInChildren<Objectives_manager>();

		// Инициализируем переменные.
		timer_message = 3;

		// Указываем тип родителя для создания прохвата в чат.
		tutorial_hand.SetParent( scr_GameUI.panels.miniMap.transform );
		// After SetParent the hand is the minimap's last child, and childCount includes it. Index
		// childCount - 4 leaves three siblings after it, which draw on top. For example, with 10
		// children the hand goes to index 6 and children 7–9 cover it.
		tutorial_hand.SetSiblingIndex( scr_GameUI.panels.miniMap.transform.childCount - ( 4 ) );

		// Устанавливаем масштаб.
		tutorial_hand.localScale = new Vector3( 2, 2, 2 );

		// Переносим объект в первобытное положение.
		tutorial_hand.transform.position = scr_GameUI.panels.miniMap.transform.position;

		// Указываем тип родителя для создания прохвата в чат.
		tutorial_circle.SetParent( scr_GameUI.panels.miniMap.transform );
		// The circle is parented after the hand, so childCount now counts both of them, and the
		// circle is again placed with three siblings drawn over it.
		tutorial_circle.SetSiblingIndex( scr_GameUI.panels.miniMap.transform.childCount - ( 4 ) );

		// Устанавливаем масштаб.
		tutorial_circle.localScale = new Vector3( 1, 1, 1 );

		// Переносим указатель к первой цели.
		tutorial_circle.transform.position = scr_Objectives_manager.aim_sources[1].image_aims.transform.position;
	}


	/// <summary>
	/// Обновление игровой логики.
	/// </summary>
	private void Update() {
		// Если переменная 'cur_step' равна '0', и миссия которая отображала лицензию была выполнена.
		if ( cur_step == 0 && !scr_UI_element.driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf ) {
			// cur_step starts at 0 as the field default. The tutorial begins once the licence
			// congratulation panel, the animator's grandparent, is no longer active.
			Steps( 1 );
		}


		// Если переменная 'cur_step' равна '2' и панель 'bigMap' - активирована.
		if ( cur_step == 2 && scr_GameUI.panels.bigMap.activeSelf ) {
			// Step 2 is set only at the end of the briefing, which also re-enables the map button.
			// Opening the big map then moves on.
			Steps( 3 );
		}


		// Если переменная 'cur_step' равна '3' и таймер сработал.
		if ( cur_step == 3 && timer_message < Time.realtimeSinceStartup ) {
			// timer_message is compared with unscaled real time, so Time.timeScale does not
			// stretch the wait. Steps 3 and 4 each show their message for 7 s. The 3 set in Start
			// is always overwritten in step 3 before it is read here.
			Steps( 4 );
		}


		// Если переменная 'cur_step' равна '4' и таймер сработал.
		if ( cur_step == 4 && timer_message < Time.realtimeSinceStartup ) {
			// Step 4 also sets a 7 s wait, then step 5 hides the talk and finishes.
			Steps( 5 );
		}
	}


	/// <summary>
	/// Метод для логической составляющей этапов.
	/// </summary>
	/// <param name="id_step">Id step.</param>
	private void Steps( int id_step ) {
		// Указываем какой шаг сейчас активен.
		cur_step = id_step;


		// Если переменная 'cur_step' равна '0'.
		if ( cur_step == 0 ) {
			// Запрещаем нажимать на кнопку 'button_show_map'.
			scr_GameUI.mapUI.button_show_map.enabled = false;

			// Запрещаем убирать иконки за пределами границы 'miniMap'.
			scr_Objectives_manager.isRemoving_needs = false;
		}


		// Если переменная 'cur_step' равна '1'.
		if ( cur_step == 1 ) {
			// Запускаем корутину 'briefing'.
			StartCoroutine( briefing() );
		}


		// Если переменная 'cur_step' равна '2'.
		if ( cur_step == 2 ) {
			// Разрешаем нажимать на кнопку 'button_show_map'.
			scr_GameUI.mapUI.button_show_map.enabled = true;

			// Активируем рисунок - руки.
			tutorial_hand.gameObject.SetActive( true );
		}


		// Если переменная 'cur_step' равна '3'.
		if ( cur_step == 3 ) {
			// Отключаем рисунок - руки.
			tutorial_hand.gameObject.SetActive( false );

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Указываем длительность ожидания.
			timer_message = Time.realtimeSinceStartup + 7;
		}


		// Если переменная 'cur_step' равна '4'.
		if ( cur_step == 4 ) {
			// Указываем длительность ожидания.
			timer_message = Time.realtimeSinceStartup + 7f;

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );
		}


		// Если переменная 'cur_step' равна '5'.
		if ( cur_step == 5 ) {
			// Останавливаем разговор в интерфейсе.
			message_manager.Hide_Talking();

			// Вызываем метод 'Finish'.
			Finish();
		}
	}


	/// <summary>
	/// Корутина, ожидает, отображает брифинг в игре.
	/// </summary>
	/// <returns>The briefing.</returns>
	private IEnumerator briefing() {
		// Запрещаем нажимать на кнопку 'button_show_map'.
		scr_GameUI.mapUI.button_show_map.enabled = false;

		// Ожидаем 0.5 секунды.
		yield return new WaitForSeconds( 0.5f );

		// Запрещаем раскрывать панель интерфейса игрока.
		scr_GameUI.isHide_Controls = true;


		// Добавляем цель.
		scr_Objectives_manager.Take_aim( 0, 1, 1 );


		// Ожидаем 2 секунды.
		yield return new WaitForSeconds( 2f );

		// Запускаем смс сообщение.
		message_manager.SendMessage_text( false, this, 0, true );
		// The skip button stays hidden for the whole tutorial and is shown again only in Finish.
		// The briefing therefore always runs its 36.5 s of scaled-time waits
		// (0.5+2+1+4+1+6+6+6+6+4).
		message_manager.button_skip.gameObject.SetActive( false );

		// Ожидаем 1 секунду.
		yield return new WaitForSeconds( 1 );

		// Активируем указатель - круг в месте где находится значек в приборной панели.
		tutorial_circle.gameObject.SetActive( true );

		// Ожидаем 4 секунды.
		yield return new WaitForSeconds( 4 );

		// Отключаем указатель - круг в месте где находится значек в приборной панели.
		tutorial_circle.gameObject.SetActive( false );

		// Ожидаем 1 секунду.
		yield return new WaitForSeconds( 1 );


		// Запускаем смс сообщение.
		message_manager.SendMessage_text( false, this, 0, true );

		// Активируем указатель - круг в месте где находится значек в приборной панели.
		tutorial_circle.gameObject.SetActive( true );

		// Включаем подсветку состояния - Настроения.
		scr_Objectives_manager.needs.image_mood_glow.enabled = true;

		// Изменяем состояние - Настроения.
		scr_Objectives_manager.needs.image_mood_glow.fillAmount = scr_Objectives_manager.needs.amount_mood + 0.01f;

		// Активируем эффект.
		scr_Objectives_manager.needs.image_mood_glow.GetComponent<Animator>().Play( "mood_glow" );

		// Указываем размер.
		scr_Objectives_manager.needs.image_mood_glow.transform.localScale = new Vector3( 2, 2, 2 );

		// Перемещаем указатель - круг на место где находится состояние - Настроения.
		tutorial_circle.transform.position = scr_Objectives_manager.needs.image_mood_glow.transform.position;

		// Активируем эффект.
		tutorial_circle.GetComponent<Animator>().Play( "tutorial_circle" );


		// Ожидаем 6 секунд.
		yield return new WaitForSeconds( 6 );

		// Запускаем смс сообщение.
		message_manager.SendMessage_text( false, this, 0, true );

		// Ожидаем 6 секунд.
		yield return new WaitForSeconds( 6 );





		// Запускаем смс сообщение.
		message_manager.SendMessage_text( false, this, 0, true );

		// Отключаем подсветку состояния - Настроения.
		scr_Objectives_manager.needs.image_mood_glow.enabled = false;
		// Playing the "Null" state stops the "mood_glow" effect. Together with disabling the image
		// and restoring scale 1, this undoes the highlight set earlier.
		scr_Objectives_manager.needs.image_mood_glow.GetComponent<Animator>().Play( "Null" );

		// Указываем размер.
		scr_Objectives_manager.needs.image_mood_glow.transform.localScale = new Vector3( 1, 1, 1 );

		// Ожидаем 6 секунд.
		yield return new WaitForSeconds( 6 );




		// Запускаем смс сообщение.
		message_manager.SendMessage_text( false, this, 0, true );

		// Ожидаем 6 секунд.
		yield return new WaitForSeconds( 6 );

		// Запускаем смс сообщение.
		message_manager.SendMessage_text( false, this, 0, true );

		// Ожидаем 4 секунды.
		yield return new WaitForSeconds( 4 );

		// Разрешаем нажимать на кнопку 'button_show_map'.
		scr_GameUI.mapUI.button_show_map.enabled = true;

		// Продолжить туториал.
		Steps( 2 );
	}


	/// <summary>
	/// Метод вызывается при успешном выполнении сюжетной миссии.
	/// </summary>
	private void Finish() {
		// Оповещаем скрипт 'scr_Objectives_manager' об удалении иконок с карты.
		scr_Objectives_manager.isRemoving_needs = true;

		// Разрешаем пропускать сообщение нажитием на кнопку.
		message_manager.button_skip.gameObject.SetActive( true );

		// Разрешаем раскрывать панель интерфейса игрока.
		scr_GameUI.isHide_Controls = false;

		// Увеличиваем значение последовательности мисиий на 1.
		PlayerPrefs.SetInt( "Story_mission", PlayerPrefs.GetInt( "Story_mission" ) + 1 );

		// Вызываем метод "Load_Mission".
		scr_UI_element.SendMessage( "Load_Mission" );

		// Уничтожаем обьекты.
		Destroy( tutorial_hand.gameObject );
		// The hand and circle were reparented under the minimap in Start, so destroying this
		// object would not take them with it. They must be destroyed on their own.
		Destroy( tutorial_circle.gameObject );
		// Story_mission is raised before the synchronous SendMessage, so Load_Mission already sees
		// the next mission when it runs.
		Destroy( gameObject );
	}
}
