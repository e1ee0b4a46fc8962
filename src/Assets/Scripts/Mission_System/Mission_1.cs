using UnityEngine;
using System.Collections;

/// <summary>
/// Класс отвечает за прохождение: 2 - ой сюжетной миссии.
/// </summary>
public class Mission_1 : MonoBehaviour
{
	// Индификатор текущего шага.
	private int cur_step;

	// Ссылка на "VehicleCamera" в главной камере.
	private VehicleCamera scr_VehicleCamera;


	// Ссылка на скрипт моба.
	public Simple_Movement_AI friend;
	// Список из точек.
	public Transform[] positions;
	// Список из указателей.
	public GameObject[] pointers;

	// Ссылка на скрипт такси.
	private RCCCarControllerV2 scr_taxi;
	// Точка спавна такси.
	public Transform taxi_point;

	// Класс управления камерами.
	public Mission_Cameras camera_manager;

	// Класс управления смс сообщений.
	public Mission_Message message_manager;



	// Объект - Источник пиццерии.
	public Transform pizzeria_source;

	// Ссылка на созданную пиццу.
	private GameObject temp_pizza;

	// Ссылка на скрипт пиццерии.
	private Pizzeria scr_Pizzeria;


	// Ссылка на корутину для брифинга.
	private Coroutine coroutine_briefing;

	// Номер текущего брифинга.
	private int id_briefing;


	/// <summary>
	/// Вызывается перед первым кадром.
	/// </summary>
	private void Start() {

		// Инициализируем скрипт с основными функциями на карте.
		camera_manager.Initialization( null, this );

		// Получаем ссылку на "VehicleCamera" в главной камере для контроля состояния..
		scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();

		// Отключаем возможность вызывать точки переноса на карте.
		camera_manager.scr_UI_element.Enable_Warps( false );

		// Если с начала игры прошло меньше 2 секунд.
		if ( Time.time < 2 ) {
			// Перемещаем игрока в точку, где находится оживший торговый автомат.
			camera_manager.player.transform.position = camera_manager.scr_UI_element.warps[3].transform.position;
			// Time.time under 2 s means the scene has only just loaded. Only then is the player
			// put at warps[3], the warp point Mission_0 enables in its step 5. Otherwise the
			// player stays where they are.
			camera_manager.player.transform.rotation = camera_manager.scr_UI_element.warps[3].transform.rotation;
		}

		// Из пула объектов указываем созданную пиццу.
		temp_pizza = Camera.main.GetComponent<Pool>().Instantiate_obj( "Pizza" );

		// Отключаем созданную пиццу.
		temp_pizza.SetActive( false );

		// Записываем текущее время в игре в двойные переменные.
		UI_element.time_world_h = 16;
		// The static world clock is set to 16:59 for everything that reads UI_element's time
		// fields.
		UI_element.time_world_m = 59;

		// Создаем в заданых координатах такси.
		scr_taxi = (Instantiate( Resources.Load( "Prefabs/Vehicles/Player_cars/car_5" ), taxi_point.position, taxi_point.rotation ) as GameObject).GetComponent<RCCCarControllerV2>();

		// Отключаем управление такси игроком.
		scr_taxi.isAI_control = true;
		// Указываем что это такси для игрока.
		scr_taxi.GetComponent<CarComponents>().isTaxi = true;

		// Получаем ссылку на метку что - бы цель не отображалась.
		Radar_target r = scr_taxi.GetComponent<Radar_target>();
		// The taxi is removed from the radar first, then its Radar_target is disabled, so the taxi
		// never appears as a map target.
		r.Add_Remove_Target( false );
		// Nothing in this class re-enables the taxi's Radar_target.
		r.enabled = false;

		// Отключаем смс и записываем в 'SaveGame'.
		App_SMS.Deactive_SMS( 0 );

		// Вызываем этап "0".
		Steps( 0 );
	}


	/// <summary>
	/// Обновление игровой логики.
	/// </summary>
	private void Update() {
		// Контроль на изменение переменной для камеры.
		camera_manager.Comparison();


		// Если текущий шаг равен "-1" и смс активировалось - переходим к следующему шагу.
		if ( cur_step == -1 && App_SMS.Check_sms_status( 0 ) == 2 ) {
			// Step -1 waits for sms 0 to reach status 2. The briefing activates that sms one
			// second into step -1, and Skip_talk can jump to step 1 earlier.
			Steps( 1 );
		}


		// Если текущий шаг равен "0" и переменная "temp_room" пустая.
		if ( cur_step == 0 && !camera_manager.scr_UI_element.temp_room ) {
			// Step 0 has no branch in Steps; it only waits for temp_room to be empty. This check
			// comes after the -1 check, so 0 to -1 and -1 to 1 can never happen in the same frame.
			// Step -1 also sets isHide_Controls until step 1 clears it.
			Steps( -1 );
		}

		// Если активен скрипт "caemra_comparison" то это означает что игрок уже сел в такси.
		if ( cur_step == 1 && scr_VehicleCamera.enabled ) {
			// Step 2 starts the briefing's taxi run: 0.4 s idle, 3.6 s driving, then step 3.
			Steps( 2 );
		}


		// Если активен скрипт "caemra_comparison" то это означает что игрок уже вышел из такси.
		if ( cur_step == 3 && camera_manager.scr_PlayerCamera.enabled ) {
			// Step 4's briefing shows lines at id_briefing 0, 1 and 2, 6 s each, and deactivates
			// the taxi at id 1. At id 3 it enters step 5 and resets id_briefing to 0. Skip_talk in
			// step 4 only moves to the next line.
			Steps( 4 );
		}


		// Контроль текущего шага, если переменная "temp_room" непустая то это значит что цель добавлена.
		if ( cur_step == 5 && camera_manager.scr_UI_element.temp_room ) {
			// Step 6 needs temp_room to carry a Pizzeria component; scr_Pizzeria is read in step
			// 6, in Finish and in take_pizza.
			Steps( 6 );
		}
	}



	/// <summary>
	/// Метод для логической составляющей этапов.
	/// </summary>
	/// <param name="id_step">Id step.</param>
	private void Steps( int id_step ) {
		// Сохраняем текущее значение этапа.
		cur_step = id_step;


		// Если индификатор этапа "-1".
		if ( cur_step == -1 ) {
			// Запрещаем раскрытие панели 'sms'.
			camera_manager.scr_GameUI.isHide_Controls = true;

			// Запускаем корутину "briefing".
			coroutine_briefing = StartCoroutine( briefing() );
		}

		// Если индификатор этапа "1".
		if ( cur_step == 1 ) {
			// Пресекаем направление камеры строго вперед.
			camera_manager.scr_PlayerCamera.Look_camera_forward();

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );

			// Активируем указатель.
			pointers[0].SetActive( true );

			// Разрешаем раскрытие панели 'sms'.
			camera_manager.scr_GameUI.isHide_Controls = false;
		}


		// Если индификатор этапа "2".
		if ( cur_step == 2 ) {
			// Отключаем указатель.
			pointers[0].SetActive( false );

			// Включаем двигатель такси.
			scr_taxi.KillOrStartEngine();

			// Запускаем корутину "briefing".
			coroutine_briefing = StartCoroutine( briefing() );

			// Скрываем смс сообщение.
			message_manager.Hide_Message();
		}


		// Если индификатор этапа "3".
		if ( cur_step == 3 ) {
			// Обнуляем физику транспорта.
			scr_taxi.GetComponent<Rigidbody>().velocity = Vector3.zero;
			// Velocity is cleared before the body turns kinematic so the teleport leaves no
			// motion. Step 4 makes the body non-kinematic again so the taxi can drive off.
			scr_taxi.GetComponent<Rigidbody>().isKinematic = true;

			// Перемещаем транспортное средство.
			scr_taxi.transform.position = positions[0].position;
			// The taxi is moved before GetOutVehicle, so the player leaves it at positions[0].
			scr_taxi.transform.rotation = positions[0].rotation;

			// Заносим в переменную скрипт.
			GameControl scr_GameControl = Camera.main.GetComponent<GameControl>();

			// Вызываем метод "GetOutVehicle".
			scr_GameControl.GetOutVehicle();


			// Активируем байк.
			camera_manager.scr_UI_element.player_vehicles[0].SetActive( true );

			// Отключаем триггер посадки на байк.
			camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().get_in_trigger.gameObject.SetActive( false );

			// Отключаем триггер чтоби игрок не смог залезть обратно в такси.
			scr_taxi.GetComponent<CarComponents>().getIn_trigger.gameObject.SetActive( false );
		}


		// Если индификатор этапа "4".
		if ( cur_step == 4 ) {
			// Активируем панель 'Joystick (Movement)'.
			camera_manager.scr_GameUI.panels.playerControl.transform.FindChild( "Joystick (Movement)" ).gameObject.SetActive( true );

			// Запускаем анимацию камеры с номером "0".
			camera_manager.Start_Lerp_Camera( 0 );

			// Запускаем корутину "briefing".
			coroutine_briefing = StartCoroutine( briefing() );

			// Оповещаем аниматор что разговор запущен.
			friend.anim.SetBool( "IsTalking", true );

			// На короткий такси двигается.
			scr_taxi.isAI_forward = true;

			// Делаем проверку для такси что физически повлиять на игрока до фиксации он не сможет..
			scr_taxi.GetComponent<Rigidbody>().isKinematic = false;
		}


		// Если индификатор этапа "5".
		if ( cur_step == 5 ) {
			// Разрешаем раскрытие панели 'sms'.
			camera_manager.scr_GameUI.isHide_Controls = false;

			// Разрешаем мобу перемещаться.
			friend.isMove = true;

			// Выключаем анимацию с номером '0'.
			camera_manager.Stop_Lerp_Camera( 0 );

			// Разрешаем управление.
			camera_manager.Enable_Control( true );

			// Оповещаем аниматор что разговор окончен.
			friend.anim.SetBool( "IsTalking", false );

			// Включаем на карте точку с номером '0'.
			camera_manager.scr_UI_element.warps[0].gameObject.SetActive( true );
			// The radar icon is a separate object from the warp point, so it has to be enabled as
			// well for the point to show on the map.
			camera_manager.scr_UI_element.warps[0].radar_source.radar_icon.gameObject.SetActive( true );

			// Заставляем камеру смотреть строго вперед.
			camera_manager.scr_PlayerCamera.Look_camera_forward();

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );
		}


		// Если индификатор этапа "6".
		if ( cur_step == 6 ) {
			// Отключаем панель пропуска текста.
			message_manager.text_skip.transform.parent.gameObject.SetActive( false );

			// Запоминаем в переменную скрипт пиццерии.
			scr_Pizzeria = camera_manager.scr_UI_element.temp_room.GetComponent<Pizzeria>();

			// Перемещаем объект - источник пиццерии.
			pizzeria_source.position = camera_manager.scr_UI_element.temp_room.transform.position;
			// The pizzeria source is moved onto the room that was just assigned, so anything
			// placed relative to it follows the room the player picked.
			pizzeria_source.rotation = camera_manager.scr_UI_element.temp_room.transform.rotation;

			// Перемещаем пиццу.
			temp_pizza.transform.position = scr_Pizzeria.pizza_point.position;
			// The pizza comes from the pool in Start and is kept inactive until now, so it only
			// appears at the pizzeria's pizza_point.
			temp_pizza.transform.rotation = scr_Pizzeria.pizza_point.rotation;

			// Активируем пиццу.
			temp_pizza.gameObject.SetActive( true );


			// Указываем что моб должен перемещатся в точку с номером "1".
			friend.target_move = positions[1];
			// Перемещаем моб в точку с номером "1".
			friend.transform.position = positions[1].position;
			// The friend's target and position are both set to positions[1], so with isMove still
			// true from step 5 it starts already at its goal. Step 6 hides the text-skip panel and
			// Skip_talk ignores step 6, so its briefing always runs its full 37.05 s
			// (6+4+2+5+1+6+6+6+0.15+0.9).
			friend.transform.rotation = positions[1].rotation;

			// Запускаем анимацию камеры с номером "1".
			camera_manager.Start_Lerp_Camera( 1 );


			// Запускаем корутину "briefing".
			coroutine_briefing = StartCoroutine( briefing() );

			// Скрываем смс сообщение.
			message_manager.Hide_Message();
		}
	}


	/// <summary>
	/// Метод для получения смс сообщения.
	/// </summary>
	/// <param name="id_name">Id_name.</param>
	public void Take_Message( string id_name ) {
		// Если в скрипте пиццерии было нажато на кнопку "Take pizza, leave".
		if ( id_name == "take_pizza" ) {
			// Запускаем корутину "take_pizza".
			StartCoroutine( take_pizza() );
		}


		// Если индификатор равен "sit_taxi".
		if ( id_name == "sit_taxi" ) {
			// Выключаем на экране время передвижения к точке моба (Joystick Movement)
			camera_manager.scr_GameUI.panels.playerControl.transform.FindChild( "Joystick (Movement)" ).gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// Метод вызывается при успешном выполнении миссии.
	/// </summary>
	public void Finish() {
		// Активируем триггер посадки на байк.
		camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().get_in_trigger.gameObject.SetActive( true );

		// Активируем point_1.
		scr_Pizzeria.pointers[1].gameObject.SetActive( true );

		// Активируем панель пропуска текста.
		message_manager.text_skip.transform.parent.gameObject.SetActive( true );

		// Запускаем панель с поздравлением.
		camera_manager.scr_UI_element.Congratulation( 2, 0, 0 );

		// Увеличиваем значение последовательности мисиий на 1.
		PlayerPrefs.SetInt( "Story_mission", PlayerPrefs.GetInt( "Story_mission" ) + 1 );

		// Вызываем метод "Load_Mission".
		camera_manager.scr_UI_element.SendMessage( "Load_Mission" );

		// Включаем возможность вызывать точки переноса на карте.
		camera_manager.scr_UI_element.Enable_Warps( true );

		// Уничтожаем обьект.
		Destroy( gameObject );
	}


	/// <summary>
	/// Публичный метод для пропуска текста.
	/// </summary>
	public void Skip_talk() {
		// Если счетчик 'cur_step' равен '-1'.
		if ( cur_step == -1 ) {
			// Останавливаем корутину брифинга.
			StopCoroutine( coroutine_briefing );

			// Выключаем разговор в интерфейсе.
			message_manager.Hide_Talking();

			// Совершаем переход к подбору пиццы.
			Steps( 1 );
		}


		// Если счетчик 'cur_step' равен '4'.
		if ( cur_step == 4 ) {
			// Останавливаем корутину брифинга.
			StopCoroutine( coroutine_briefing );

			// Увеличиваем на 1 ид. брифинга.
			id_briefing++;

			// Запускаем корутину "briefing".
			coroutine_briefing = StartCoroutine( briefing() );
		}
	}


	/// <summary>
	/// Корутина, ожидает, отображает, добавляет в моб пиццу.
	/// </summary>
	/// <returns>The pizza.</returns>
	private IEnumerator take_pizza() {
		// Отключаем метку.
		scr_Pizzeria.pointers[1].gameObject.SetActive( false );

		// Ожидаем 1.3 секунды.
		yield return new WaitForSeconds( 1.3f );

		// Вызываем метод моба что - бы подобрал пиццу.
		friend.SendMessage( "Take_obj", temp_pizza );

		// Указываем что моб должен перемещатся в точку с номером "1".
		friend.target_move = positions[1].transform;
		// take_pizza runs 1.3 s after the "take_pizza" message. positions needs at least three
		// entries: 0 is where the friend is put back, 1 is the pizzeria spot and 2 is the walk
		// target.
		friend.isMove = true;
	}


	/// <summary>
	/// Корутина, ожидает, отображает брифинг в игре.
	/// </summary>
	/// <returns>The briefing.</returns>
	private IEnumerator briefing() {
		// Если индификатор этапа "-1".
		if ( cur_step == -1 ) {
			// Ожидаем 1 секунду.
			yield return new WaitForSeconds( 1f );

			// Запускаем первое смс сообщение.
			App_SMS.Active_SMS( 0 );
		}


		// Если индификатор этапа "2".
		if ( cur_step == 2 ) {
			// Ожидаем 0.4 секунды.
			yield return new WaitForSeconds( 0.4f );

			// На короткий такси двигается.
			scr_taxi.isAI_forward = true;

			// Ожидаем 2.6 секунд.
			yield return new WaitForSeconds( 2.6f );

			// Запускаем анимацию включения указателя с номером "long". ( на расстояние )
			camera_manager.scr_UI_element.anim_image_warp.Play( "Location_very_long" );

			// Ждем 1 секунду.
			yield return new WaitForSeconds( 1f );



			// Отключаем движение такси.
			scr_taxi.isAI_forward = false;


			// Запускаем метод "Steps".
			Steps( 3 );
		}


		// Если индификатор этапа "4".
		if ( cur_step == 4 ) {
			// Если индификатор брифинга "0".
			if ( id_briefing == 0 ) {

				// Запускаем смс сообщение.
				message_manager.SendMessage_text( false, this, 0, true );

				// Ожидаем 6 секунд.
				yield return new WaitForSeconds( 6f );

				// Увеличиваем на 1 ид. брифинга.
				id_briefing += 1;

				// Запускаем корутину "briefing".
				coroutine_briefing = StartCoroutine( briefing() );
			} else {
				// Если индификатор брифинга "1".
				if ( id_briefing == 1 ) {
					// Выключаем такси.
					scr_taxi.gameObject.SetActive( false );

					// Запускаем смс сообщение.
					message_manager.SendMessage_text( false, this, 0, true );

					// Ожидаем 6 секунд.
					yield return new WaitForSeconds( 6f );

					// Увеличиваем на 1 ид. брифинга.
					id_briefing += 1;

					// Запускаем корутину "briefing".
					coroutine_briefing = StartCoroutine( briefing() );
				} else {
					// Если индификатор брифинга "2".
					if ( id_briefing == 2 ) {
						// Запускаем смс сообщение.
						message_manager.SendMessage_text( false, this, 0, true );

						// Ожидаем 6 секунд.
						yield return new WaitForSeconds( 6f );

						// Увеличиваем на 1 ид. брифинга.
						id_briefing += 1;

						// Запускаем корутину "briefing".
						coroutine_briefing = StartCoroutine( briefing() );
					} else {
						// Если индификатор брифинга "3".
						if ( id_briefing == 3 ) {
							// Вызываем метод "Steps".
							Steps( 5 );

							// Обнуляем брифинг.
							id_briefing = 0;

							// Останавливаем разговор в интерфейсе.
							message_manager.Hide_Talking();
						}
					}
				}
			}
		}


		// Если индификатор этапа "6".
		if ( cur_step == 6 ) {
			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Ожидаем 6 секунд.
			yield return new WaitForSeconds( 6f );


			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Ожидаем 4 секунд.
			yield return new WaitForSeconds( 4f );

			// Указываем что моб должен перемещатся в точку с номером "2".
			friend.target_move = positions[2].transform;
			// The friend walks to positions[2] while the dialogue continues. It later drops the
			// pizza and is moved to positions[0] before Finish.
			friend.isMove = true;

			// Ожидаем 2 секунды.
			yield return new WaitForSeconds( 2f );

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Ожидаем 5 секунд.
			yield return new WaitForSeconds( 5f );

			// Останавливаем анимацию с номером '1'.
			camera_manager.Stop_Lerp_Camera( 1 );

			// Запускаем анимацию с номером "2".
			camera_manager.Start_Lerp_Camera( 2 );


			// Ожидаем 1 секунду.
			yield return new WaitForSeconds( 1f );

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Ожидаем 6 секунд.
			yield return new WaitForSeconds( 6f );

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Ожидаем 6 секунд.
			yield return new WaitForSeconds( 6f );

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, true );

			// Ожидаем 6 секунд.
			yield return new WaitForSeconds( 6f );

			// Останавливаем анимацию с номером '2'.
			camera_manager.Stop_Lerp_Camera( 2 );

			// Запускаем анимацию включения указателя с номером "long". ( на расстояние )
			camera_manager.scr_UI_element.anim_image_warp.Play( "Location_very_long" );

			// Останавливаем разговор в интерфейсе.
			message_manager.Hide_Talking();


			// Ожидаем 0.15 секунд.
			yield return new WaitForSeconds( 0.15f );

			// Вызываем метод моба что бы отбросил пиццу.
			friend.SendMessage( "Drop_obj", false );

			// Перемещаем мобатуда.
			friend.transform.position = positions[0].position;


			// Ожидаем 0.9 секунд.
			yield return new WaitForSeconds( 0.9f );


			// Разрешаем управление.
			camera_manager.Enable_Control( true );

			// Вызываем метод "Finish".
			Finish();
		}
	}
}
