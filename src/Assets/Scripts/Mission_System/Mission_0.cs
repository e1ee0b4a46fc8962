using UnityEngine;
using System.Collections;

/// <summary>
/// Класс отвечает за прохождение: 1 - ой сюжетной миссии.
/// </summary>
public class Mission_0 : MonoBehaviour
{
	// Индификатор текущего шага.
	private int cur_step;

	// Ссылка на "VehicleCamera" в главной камере.
	private VehicleCamera scr_VehicleCamera;

	// Аниматор для директора (диалоги).
	public Animator anim_friend;

	// Список из точек.
	public Transform[] positions;

	// Ссылка на скрипт такси.
	private RCCCarControllerV2 scr_taxi;
	// Точка спавна такси.
	public Transform taxi_point;

	// Класс управления камерами.
	public Mission_Cameras camera_manager;

	// Класс управления смс сообщений.
	public Mission_Message message_manager;

	// Ссылка на объект - указатель в интерфейсе.
	private GameObject temp_GO;


	// Ссылка на корутину для брифинга.
	private Coroutine coroutine_briefing;

	// Номер текущего брифинга.
	private int id_briefing;


	/// <summary>
	/// Вызывается перед первым кадром.
	/// </summary>
	private void Start() {

		// Инициализируем скрипт с основными функциями на карте.
		camera_manager.Initialization(null, this);

		// Получаем ссылку на "VehicleCamera" в главной камере для контроля состояния..
		scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();

		// Отключаем возможность вызывать точки переноса на карте.
		camera_manager.scr_UI_element.Enable_Warps( false );

		// Отключаем возможность вызывать байк.
		camera_manager.scr_UI_element.player_vehicles[0].GetComponent<Radar_target>().Disable();

		// Записываем текущее время в игре в двойные переменные.
		UI_element.time_world_h = 10;
		// Both clock fields are static on UI_element, so this sets the shared world clock to 10:59
		// for every reader, not just this mission.
		UI_element.time_world_m = 59;

		// Создаем в заданых координатах такси.
		scr_taxi = (Instantiate( Resources.Load( "Prefabs/Vehicles/Player_cars/car_5" ), taxi_point.position, taxi_point.rotation ) as GameObject).GetComponent<RCCCarControllerV2>();

		// Отключаем управление такси игроком.
		scr_taxi.isAI_control = true;
		// Указываем что это такси для игрока.
		scr_taxi.GetComponent<CarComponents>().isTaxi = true;

		// Получаем ссылку на метку что - бы цель не отображалась.
		Radar_target r = scr_taxi.GetComponent<Radar_target>();
		// The taxi is taken off the radar while its Radar_target is still enabled, and the
		// component is then switched off, so the scripted taxi never shows as a target on the map.
		r.Add_Remove_Target( false );
		// Radar_target stays disabled for the taxi's whole life here; nothing in this class turns
		// it back on.
		r.enabled = false;

		// Вызываем этап "0".
		Steps( 0 );
	}


	/// <summary>
	/// Обновление игровой логики.
	/// </summary>
	private void Update() {
		// Пропускаем текст по нажатию клавиши.
		if ( Input.GetKeyDown( KeyCode.B ) ) {
			// Skip_talk acts only in step 0. It stops the running briefing line, moves id_briefing
			// on by one and restarts it, so the next line shows at once. At id_briefing 5 the
			// briefing hands over to step 1. Pressing B in any later step does nothing.
			Skip_talk();
		}

		// Контроль на изменение переменной для камеры.
		camera_manager.Comparison();


		// Если активен скрипт "caemra_comparison" то это означает что игрок уже сел в такси.
		if ( cur_step == 1 && scr_VehicleCamera.enabled ) {
			// Each check below is gated by cur_step, so each transition fires once. Steps updates
			// cur_step at once, and the checks run in order, so one frame can pass through more
			// than one step. For example, 3 to 5 to 6 happens in one frame if temp_room is already
			// set. Step 2 starts paused_cor: the taxi idles 0.4 s and drives 3.6 s (2.6 + 1), then
			// step 3 runs.
			Steps( 2 );
		}


		// Если активен скрипт "caemra_comparison" то это означает что игрок уже вышел из такси.
		if ( cur_step == 3 && camera_manager.scr_PlayerCamera.enabled ) {
			// Step 3 comes only from paused_cor, never from Update. Step 4 is skipped here: the
			// player leaving the taxi goes straight to step 5, which enables warps[3].
			Steps( 5 );
		}


		// Контроль текущего шага, если переменная "temp_room" непустая то это значит что цель добавлена.
		if ( cur_step == 5 && camera_manager.scr_UI_element.temp_room ) {
			// Step 6 reads temp_room and looks up its "pointer_exam_on" and "WarpPoint" children,
			// so this must wait until temp_room is non-null.
			Steps( 6 );
		}


		// Контроль текущего шага, если текущий объект активирован.
		if ( cur_step == 6 && temp_GO.activeSelf ) {
			// temp_GO is assigned in Steps(6) before cur_step can be 6 here, so it is never
			// unassigned at this check.
			Steps( 7 );
		}


		// Контроль текущего шага, если объект уже пустой (игрок попал в точку что - бы запустить мисиию).
		if ( cur_step == 7 && !temp_GO ) {
			// Unity's overloaded bool conversion makes !temp_GO true once the pointer object has
			// been destroyed, not only when the reference is null.
			Steps( 8 );
		}


		// Если активен скрипт "caemra_comparison" то это означает что игрок сел на байк.
		if ( cur_step == 8 && scr_VehicleCamera.enabled ) {
			// In step 8 the same vehicle camera signals that the player has got on the bike, and
			// step 9 finishes the mission.
			Steps( 9 );
		}
	}


	/// <summary>
	/// Метод для логической составляющей этапов.
	/// </summary>
	/// <param name="id_step">Id step.</param>
	private void Steps( int id_step ) {
		// Сохраняем текущее значение этапа.
		cur_step = id_step;


		// Если индификатор этапа "0".
		if ( id_step == 0 ) {
			// Перемещаем игрока в точку "0".
			camera_manager.player.position = positions[0].position;
			// positions needs at least two entries. Index 0 is the player's start, and index 1 is
			// where the taxi is parked in step 3.
			camera_manager.player.rotation = positions[0].rotation;

			// Запускаем анимацию камеры с номером "0".
			camera_manager.Start_Lerp_Camera( 0 );

			// Запускаем корутину "briefing".
			coroutine_briefing = StartCoroutine( briefing() );
		}


		// Если индификатор этапа "1".
		if ( id_step == 1 ) {
			// Отключаем триггер для вызова байка.
			camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().handleTrigger.gameObject.SetActive( false );

			// Указываем идентификатор текста "4".
			message_manager.cur_id_text = 4;

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );

			// Указываем что на данный момент разговора нет.
			anim_friend.SetBool( "IsTalking", false );

			// Запускаем анимацию отключения указателя.
			camera_manager.scr_UI_element.anim_image_warp.Play( "Locate_Disable" );

			// Останавливаем анимацию камеры с номером "1".
			camera_manager.Stop_Lerp_Camera( 1 );

			// Указываем камере настоящее положение.
			camera_manager.scr_PlayerCamera.Look_camera( 30, 20, 10f );
		}


		// Если индификатор этапа "2".
		if ( id_step == 2 ) {
			// Включаем двигатель такси.
			scr_taxi.KillOrStartEngine();

			// Запускаем корутину "paused_cor".
			StartCoroutine( paused_cor() );

			// Скрываем смс сообщение.
			message_manager.Hide_Message();

			// Включаем на экране время передвижения к точке моба (Joystick Movement)
			camera_manager.scr_GameUI.panels.playerControl.transform.FindChild( "Joystick (Movement)" ).gameObject.SetActive( true );
		}


		// Если индификатор этапа "3".
		if ( id_step == 3 ) {
			// Обнуляем физику транспорта.
			scr_taxi.GetComponent<Rigidbody>().velocity = Vector3.zero;
			// Velocity is cleared before the body turns kinematic, so no leftover motion remains.
			// Kinematic keeps physics from moving the taxi after the teleport below.
			scr_taxi.GetComponent<Rigidbody>().isKinematic = true;

			// Перемещаем транспортное средство.
			scr_taxi.transform.position = positions[1].position;
			// The taxi is moved before GetOutVehicle, so the player leaves it at positions[1]
			// rather than where it stopped.
			scr_taxi.transform.rotation = positions[1].rotation;

			// Заносим в переменную скрипт.
			GameControl scr_GameControl = Camera.main.GetComponent<GameControl>();

			// Вызываем метод "GetOutVehicle".
			scr_GameControl.GetOutVehicle();

			// Отключаем триггер чтоби игрок не смог залезть обратно в такси.
			scr_taxi.GetComponent<CarComponents>().getIn_trigger.gameObject.SetActive( false );
		}


		// Если индификатор этапа "5".
		if ( id_step == 5 ) {
			// Активируем точку смены транспортного средства.
			camera_manager.scr_UI_element.warps[3].gameObject.SetActive( true );

			// Отключаем двигатель у транспортного средства.
			scr_taxi.KillOrStartEngine();

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );

			// Указываем камере настоящее положение.
			camera_manager.scr_PlayerCamera.Look_camera( 0, 20, 10f );
		}

		// Если индификатор этапа "6".
		if ( id_step == 6 ) {
			// Отключаем у этой точки иконку на карте.
			camera_manager.scr_UI_element.warps[3].GetComponent<Radar_target>().Disable();

			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );

			// Записываем в переменную объект "pointer_exam_on".
			temp_GO = camera_manager.scr_UI_element.temp_room.transform.FindChild( "pointer_exam_on" ).gameObject;

			// Отключаем триггер точки для запуска мисиии.
			camera_manager.scr_UI_element.temp_room.transform.FindChild( "WarpPoint" ).gameObject.SetActive( false );
		}

		// Если индификатор этапа "7".
		if ( id_step == 7 ) {
			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );
		}


		// Если индификатор этапа "8".
		if ( id_step == 8 ) {
			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );
		}


		// Если индификатор этапа "9".
		if ( id_step == 9 ) {
			// Запускаем смс сообщение.
			message_manager.SendMessage_text( false, this, 0, false );

			// Вызываем метод "Finish".
			Finish( true );
		}
	}


	/// <summary>
	/// Метод для получения смс сообщения с id_name.
	/// </summary>
	/// <param name="id_name">Id_name.</param>
	public void Take_Message( string id_name ) {
		// Если индификатор равен "sit_taxi".
		if ( id_name == "sit_taxi" ) {
			// Выключаем на экране время передвижения к точке моба (Joystick Movement)
			camera_manager.scr_GameUI.panels.playerControl.transform.FindChild( "Joystick (Movement)" ).gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// Метод вызывается при успешном выполнении миссии.
	/// </summary>
	/// <param name="isWin">Если равно true то миссия выполнена, если false то миссия провалена.</param>
	private void Finish( bool isWin ) {
		// Активируем триггер для вызова байка.
		camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().handleTrigger.gameObject.SetActive( true );

		// Увеличиваем значение последовательности мисиий на 1.
		PlayerPrefs.SetInt( "Story_mission", PlayerPrefs.GetInt( "Story_mission" ) + 1 );

		// Вызываем метод "Load_Mission".
		camera_manager.scr_UI_element.SendMessage( "Load_Mission" );

		// Включаем возможность вызывать точки переноса на карте.
		camera_manager.scr_UI_element.Enable_Warps( true );

		// Уничтожаем объект.
		Destroy( gameObject, 1f );
	}


	/// <summary>
	/// Публичный метод для пропуска текста.
	/// </summary>
	public void Skip_talk() {
		// Если счетчик 'cur_step' равен '0'.
		if ( cur_step == 0 ) {
			// Останавливаем корутину брифинга.
			StopCoroutine( coroutine_briefing );

			// Увеличиваем на 1 ид. брифинга.
			id_briefing++;

			// Если ид. брифинга возможен.
			if ( id_briefing <= 5 ) {
				// Запускаем корутину "briefing".
				coroutine_briefing = StartCoroutine( briefing() );
			}
		}
	}


	/// <summary>
	/// Корутина, ожидает, отображает смс сообщение что нужно сесть в такси.
	/// </summary>
	/// <returns>The cor.</returns>
	private IEnumerator paused_cor() {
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
			yield return new WaitForSeconds( 1 );


			// Отключаем движение такси.
			scr_taxi.isAI_forward = false;


			// Запускаем метод "Steps".
			Steps( 3 );
		}
	}


	/// <summary>
	/// Корутина, ожидает, отображает брифинг в игре.
	/// </summary>
	/// <returns>The briefing.</returns>
	private IEnumerator briefing() {
		// Если индификатор этапа "0".
		if ( cur_step == 0 ) {
			// Если индификатор брифинга "0".
			if ( id_briefing == 0 ) {
				// Запускаем смс сообщение.
				message_manager.SendMessage_text( false, this, 0, true );

				// Ожидаем 0.1 секунду.
				yield return new WaitForSeconds( 0.1f );

				// Оповещаем аниматор что разговор запущен.
				anim_friend.SetBool( "IsTalking", true );

				// Ожидаем 6 секунд.
				yield return new WaitForSeconds( 6f );

				// Увеличиваем на 1 ид. брифинга.
				id_briefing += 1;

				// Запускаем корутину "briefing".
				coroutine_briefing = StartCoroutine( briefing() );

				// Выводим в консоль "0".
				Debug.Log( "0" );
			} else {
				// Если индификатор брифинга "3".
				if ( id_briefing == 3 ) {
					// Останавливает анимацию с номером '0'.
					camera_manager.Stop_Lerp_Camera( 0 );

					// Запускаем анимацию с номером "1".
					camera_manager.Start_Lerp_Camera( 1 );

					// Запускаем смс сообщение.
					message_manager.SendMessage_text( false, this, 0, true );

					// Ожидаем 6 секунд.
					yield return new WaitForSeconds( 6f );

					// Увеличиваем на 1 ид. брифинга.
					id_briefing += 1;

					// Запускаем корутину "briefing".
					coroutine_briefing = StartCoroutine( briefing() );

					// Выводим в консоль "3".
					Debug.Log( "3" );
				} else {
					// Если индификатор брифинга "5".
					if ( id_briefing == 5 ) {
						// Останавливаем разговор в интерфейсе.
						message_manager.Hide_Talking();

						// Вызываем метод "Steps".
						Steps( 1 );
					} else {
						// Запускаем смс сообщение.
						message_manager.SendMessage_text( false, this, 0, true );

						// Ожидаем 6 секунд.
						yield return new WaitForSeconds( 6f );

						// Увеличиваем на 1 ид. брифинга.
						id_briefing += 1;

						// Запускаем корутину "briefing".
						coroutine_briefing = StartCoroutine( briefing() );

						// Выводим в консоль "x".
						Debug.Log( "x" );
					}
				}
			}
		}
	}
}
