using UnityEngine;
using System.Collections;

/// <summary>
/// state is 0 while idle or waiting, 1 once the 30 s real-time pause is over, and 2 while waiting
/// for sms 3 to reach status 2. A missing "b_home" key reads as 0, meaning the home is not bought.
/// A bought home skips straight to the next mission.
/// </summary>
public class Tut_sms_buy_home : MonoBehaviour
{

	// Ссылка на скрипт элемента "UI_element".
	private UI_element scr_UI_element;

	// Ссылка на скрипт элемента "Map_manager".
	private Map_manager scr_Map_manager;



	// Индификатор действия скрипта.
	private int state;






	/// <summary>
	/// Вызывается перед первым кадром.
	/// </summary>
	private void Start() {
		// Если дом не куплен игроком.
		if ( PlayerPrefs.GetInt( "b_home" ) == 0 ) {
			// Получаем ссылку на скрипт "UI_element".
			scr_UI_element = Camera.main.GetComponent<UI_element>();

			// Получаем ссылку на скрипт "Map_manager".
			scr_Map_manager = Camera.main.GetComponent<GameUI>().scr_Map_manager;

			// Если смс не для этой миссии показанно.
			if ( App_SMS.Check_sms_status( 3 ) == 0 ) {
				// Запускаем корутину "pause".
				StartCoroutine( pause() );
			} else {
				// Активируем индификатор "2".
				state = 2;
			}
		} else {
			// Увеличиваем значение последовательности мисиий на 1.
			PlayerPrefs.SetInt( "Story_mission", PlayerPrefs.GetInt( "Story_mission" ) + 1 );

			// Вызываем метод "Load_Mission".
			Camera.main.SendMessage( "Load_Mission" );

			// Уничтожаем объект.
			Destroy( gameObject );
		}
	}


	/// <summary>
	/// Обновление игровой логики.
	/// </summary>
	private void Update() {
		// Если индификатор равен "1" и все панели в игре отключены.
		if ( state == 1 && !scr_UI_element.isMission && !scr_UI_element.driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf ) {
			// Запускаем корутину "pause_sms".
			StartCoroutine( pause_sms() );

			// Обнуляем индификатор.
			state = 0;
		}


		// Если индификатор равен "2" и смс активировалось - переходим к следующему шагу.
		if ( state == 2 && App_SMS.Check_sms_status( 3 ) == 2 ) {
			// Увеличиваем значение последовательности мисиий на 1.
			PlayerPrefs.SetInt( "Story_mission", PlayerPrefs.GetInt( "Story_mission" ) + 1 );

			// Вызываем метод "Load_Mission".
			Camera.main.SendMessage( "Load_Mission" );

			// Вызываем метод "Place_in_border".
			scr_Map_manager.Place_in_border( 2 );
			// Story_mission is raised before the synchronous SendMessage, so Load_Mission reads
			// the advanced value. Place_in_border is then called for both 2 and 3 before this
			// object is destroyed.
			scr_Map_manager.Place_in_border( 3 );

			// Уничтожаем объект.
			Destroy( gameObject );
		}
	}


	/// <summary>
	/// Корутина, ожидает в течении времени и разрешает показ смс сообщения для старта сюжетной миссии.
	/// </summary>
	/// <returns>The pause.</returns>
	private IEnumerator pause() {
		// Ожидаем 30 секунд.
		yield return new WaitForSecondsRealtime( 30 );

		// Активируем индификатор "1".
		state = 1;
	}


	/// <summary>
	/// Корутина, ожидает, в течении времени, активирует смс сообщения для старта сюжетной миссии.
	/// </summary>
	/// <returns>The pause sms.</returns>
	private IEnumerator pause_sms() {
		// Ожидаем 3 секунд.
		yield return new WaitForSecondsRealtime( 3 );


		// Если дом не куплен игроком.
		if ( PlayerPrefs.GetInt( "b_home" ) == 0 ) {
			// Запускаем смс сообщение.
			App_SMS.Active_SMS( 3 );

			// Активируем индификатор "2".
			state = 2;
		} else {
			// Увеличиваем значение последовательности мисиий на 1.
			PlayerPrefs.SetInt( "Story_mission", PlayerPrefs.GetInt( "Story_mission" ) + 1 );

			// Вызываем метод "Load_Mission".
			Camera.main.SendMessage( "Load_Mission" );

			// Уничтожаем объект.
			Destroy( gameObject );
		}
	}
}
