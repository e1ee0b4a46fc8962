/*
 * Plays story missions through scripted time and walking, checking each step by the message key
 * shown. Mission builds a mission inactive as story step 0 with the next step after it, and gives
 * it eleven messages m0 to m10. Vehicles and Cameras provide the taxi, bike, warps and camera
 * shots the missions use. Finished checks the shared end state: Story_mission 1, the next mission
 * active and the mission destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	Game game = new Game();
	GameObject next_mission = Scene.Obj("next_mission");

	T Mission<T>() where T : MonoBehaviour
	{
		next_mission.SetActive(false);
		var m = Scene.Inactive<T>(typeof(T).Name);
		game.gameUI.story_missions = new[] { m.gameObject, next_mission };
		PlayerPrefs.SetInt("Story_mission", 0);
		// message_manager is read by reflection, so any mission type with that public field can be
		// set up here.
		var messages = (Mission_Message)typeof(T).GetField("message_manager").GetValue(m);
		messages.message_sources = Enumerable.Range(0, 11).Select(i => new Mission_Message.Message_source { key_localization = "m" + i }).ToArray();
		messages.button_skip = Scene.Add<Button>("skip");
		messages.text_skip = Scene.Text("skip_text", Scene.Obj("skip_panel").transform);
		return m;
	}

	static Collider Trigger(string name, Transform parent) => Scene.Box(Scene.Obj(name, parent), 2, true);

	/// <summary>
	/// Registers a taxi prefab and adds a bike and four warps. The bike is placed 20 units left and
	/// the player 30 units back, clear of all triggers.
	/// </summary>
	void Vehicles(params Transform[] cameras)
	{
		var taxi = Scene.Obj("car_5");
		Host.Register("Prefabs/Vehicles/Player_cars/car_5", taxi);
		taxi.AddComponent<RCCCarControllerV2>();
		taxi.AddComponent<Rigidbody>();
		taxi.AddComponent<CarComponents>().getIn_trigger = Trigger("get_in", taxi.transform);
		taxi.AddComponent<Radar_target>().radar_source.radar_icon = Scene.Add<Image>("taxi_icon");
		var bike = game.ui.player_vehicles[0] = Scene.Radar("bike", 1).gameObject;
		bike.AddComponent<Rigidbody>();
		var b = bike.AddComponent<BikeComponents>();
		b.handleTrigger = Trigger("call", bike.transform);
		b.get_in_trigger = Trigger("get_on", bike.transform);
		bike.transform.position = new Vector3(-20, 0, 0);
		game.ui.warps = Enumerable.Range(0, 4).Select(i => Scene.Radar("warp" + i, 1)).ToArray();
		game.player.transform.position = new Vector3(0, 0, -30);
	}

	static Mission_Cameras.Camera_source[] Cameras(int count) => Enumerable.Range(0, count)
		.Select(i => new Mission_Cameras.Camera_source { speed_camera = 1, transforms = new[] { Scene.Obj("shot" + i).transform } }).ToArray();

	/// <summary>
	/// Runs 1.1 s for the mission's ending, then checks the story advanced and the mission was
	/// destroyed.
	/// </summary>
	void Finished(MonoBehaviour mission)
	{
		Scene.Run(1.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Story_mission"));
		Assert.True(next_mission.activeSelf);
		Assert.False(mission);
	}

	[Fact]
	public void Tutorial_from_the_licence_to_the_big_map()
	{
		var tut = Mission<Tut_Aims>();
		tut.tutorial_hand = Scene.Obj("hand", null, true).transform;
		tut.tutorial_hand.gameObject.SetActive(false);
		tut.tutorial_circle = Scene.Obj("circle", null, true).transform;
		tut.tutorial_circle.gameObject.AddComponent<Animator>();
		// Mood starts at 0.6, and later the glow is expected at 0.61.
		PlayerPrefs.SetFloat("amount_mood", 0.6f);
		// Early on, the map button is disabled, controls are hidden and aim 1 gets a count of 1.
		// The first message shows after about 2 s more.
		Scene.Run(0.7f);
		Assert.False(game.gameUI.mapUI.button_show_map.enabled);
		Assert.True(game.gameUI.isHide_Controls);
		Assert.Equal(1, game.objectives.aim_sources[1].count);
		Scene.Run(2.1f);
		Assert.Equal("m0", game.ui.text_talking.text);
		Scene.Run(1);
		Assert.True(tut.tutorial_circle.gameObject.activeSelf);
		Assert.Equal(game.objectives.aim_sources[1].image_aims.transform.position, tut.tutorial_circle.position);
		Scene.Run(5.5f);
		Assert.Equal("m1", game.ui.text_talking.text);
		Assert.Equal(0.61f, game.objectives.needs.image_mood_glow.fillAmount, 3);
		Assert.True(game.objectives.needs.image_mood_glow.enabled);
		// By m5 the map button is enabled and the hand points at it. Opening the big map moves on
		// to m6.
		Scene.Run(29);
		Assert.Equal("m5", game.ui.text_talking.text);
		Assert.True(game.gameUI.mapUI.button_show_map.enabled);
		Assert.True(tut.tutorial_hand.gameObject.activeSelf);
		game.gameUI.Button_ShowBigMap();
		Host.Frame(0.1f);
		Assert.Equal("m6", game.ui.text_talking.text);
		Scene.Run(7.1f);
		Assert.Equal("m7", game.ui.text_talking.text);
		var hand = tut.tutorial_hand.gameObject;
		// The hand and circle are destroyed and controls return before the mission finishes.
		Scene.Run(7.1f);
		Assert.False(hand);
		Assert.False(tut.tutorial_circle);
		Assert.False(game.gameUI.isHide_Controls);
		Finished(tut);
	}

	[Fact]
	public void Mission_0_the_taxi_to_the_driving_school()
	{
		Vehicles();
		var school = Scene.Obj("school");
		Host.Register("Prefabs/Rooms/school", school);
		Scene.Obj("pointer_exam_on", school.transform).SetActive(false);
		Scene.Warp("WarpPoint", school.transform);
		var door = game.ui.warps[3].gameObject.AddComponent<Warp_Room>();
		Scene.Obj("Enter_Circle", door.transform).AddComponent<MeshRenderer>();
		Scene.Box(door.gameObject, 1, true);
		door.WarpName = "school";
		door.isWarp = true;
		door.transform.position = new Vector3(20, 0, 0);
		var m = Mission<Mission_0>();
		m.anim_friend = Scene.Npc("friend");
		m.positions = new[] { Scene.Obj("meet").transform, Scene.Obj("drop").transform };
		m.positions[1].position = new Vector3(10, 0, 0);
		m.taxi_point = Scene.Obj("taxi_point").transform;
		m.taxi_point.position = new Vector3(0, 0, 5);
		m.camera_manager.cameras = Cameras(2);
		m.gameObject.SetActive(true);
		Host.Frame(0.1f);
		// Startup sets the hour to 11, hides warp 0 and the bike icon, and spawns the taxi under
		// AI control.
		Assert.Equal(11f, UI_element.time_world_h);
		Assert.False(game.ui.warps[0].gameObject.activeSelf);
		Assert.False(game.ui.player_vehicles[0].GetComponent<Radar_target>().radar_source.radar_icon.gameObject.activeSelf);
		var taxi = GameObject.Find("car_5(Clone)").GetComponent<RCCCarControllerV2>();
		Assert.True(taxi.isAI_control);
		Assert.Equal("m0", game.ui.text_talking.text);
		// Pressing B moves the talk on. Four skips then reach message m5 and disable the bike
		// handle trigger.
		Host.Press(KeyCode.B);
		Host.Frame(0.1f);
		Assert.Equal("m1", game.ui.text_talking.text);
		m.Skip_talk(); m.Skip_talk(); m.Skip_talk(); m.Skip_talk();
		Assert.Equal("m5", game.ui.text_message.text);
		Assert.False(game.ui.player_vehicles[0].GetComponent<BikeComponents>().handleTrigger.gameObject.activeSelf);

		// Boarding switches to the vehicle camera without player control. After 4.2 s the taxi is
		// at the drop point, the player is out and the school warp is visible.
		Scene.Walk(game.player, taxi.transform.position);
		Host.Frame(0.1f);
		Assert.True(game.vehicleCamera.enabled);
		Assert.False(taxi.canControl);
		Scene.Run(4.2f);
		Assert.Equal(m.positions[1].position, taxi.transform.position);
		Assert.True(game.player.activeSelf);
		Assert.True(game.playerCamera.enabled);
		Assert.True(game.ui.warps[3].gameObject.activeSelf);
		Assert.Equal("m6", game.ui.text_message.text);

		// The door warp loads the school room as temp_room and hides its WarpPoint.
		Scene.Walk(game.player, door.transform.position);
		Scene.Run(0.5f);
		var room = game.ui.temp_room;
		Assert.Equal("school(Clone)", room.name);
		Assert.False(room.transform.Find("WarpPoint").gameObject.activeSelf);
		Assert.Equal("m7", game.ui.text_message.text);
		// Showing the exam pointer gives m8, and destroying it gives m9. Reaching the bike gives
		// m10 and turns its handle trigger back on.
		room.transform.Find("pointer_exam_on").gameObject.SetActive(true);
		Host.Frame(0.1f);
		Assert.Equal("m8", game.ui.text_message.text);
		Object.Destroy(room.transform.Find("pointer_exam_on").gameObject);
		Scene.Run(0.2f);
		Assert.Equal("m9", game.ui.text_message.text);
		Scene.Walk(game.player, game.ui.player_vehicles[0].transform.position);
		Host.Frame(0.1f);
		Assert.Equal("m10", game.ui.text_message.text);
		Assert.True(game.ui.player_vehicles[0].GetComponent<BikeComponents>().handleTrigger.gameObject.activeSelf);
		Finished(m);
		Assert.True(game.ui.warps[3].gameObject.activeSelf);
	}

	[Fact]
	public void Mission_1_the_pizza_with_the_friend()
	{
		Vehicles();
		var app = Scene.Obj("app_sms");
		var phone = app.AddComponent<App_SMS>();
		phone.sms = new[] { Scene.Add<SMS>("sms0", app.transform) };
		phone.sms[0].pprefs_key = "sms_0";
		phone.sms[0].image_new = Scene.Add<Image>("new");
		phone.sms[0].text_sender = phone.sms[0].text_sms = Scene.Text("sms_text");
		phone.Initialization();
		app.SetActive(false);
		// sms_0 starts read, but the mission resets it to 0 and delivers it again after about 1.2
		// s, with controls hidden.
		PlayerPrefs.SetInt("sms_0", 2);
		var pool = game.cam.AddComponent<Pool>();
		pool.objects = new[] { Scene.Obj("Pizza") };
		var pizzeria = Scene.Inactive<Pizzeria>("pizzeria");
		pizzeria.pizza_point = Scene.Obj("pizza_point").transform;
		pizzeria.pointers = new[] { Scene.Obj("p0").transform, Scene.Obj("take_pointer").transform };
		var m = Mission<Mission_1>();
		m.friend = Scene.Npc("friend").gameObject.AddComponent<Simple_Movement_AI>();
		m.friend.anim = m.friend.GetComponent<Animator>();
		m.positions = new[] { Scene.Obj("drop").transform, Scene.Obj("door").transform, Scene.Obj("kitchen").transform };
		m.positions[0].position = new Vector3(10, 0, 0);
		m.positions[2].position = new Vector3(0, 0, 4);
		m.pointers = new[] { Scene.Obj("taxi_pointer") };
		m.taxi_point = Scene.Obj("taxi_point").transform;
		m.taxi_point.position = new Vector3(0, 0, 5);
		m.pizzeria_source = Scene.Obj("pizzeria_source").transform;
		m.camera_manager.cameras = Cameras(3);
		m.gameObject.SetActive(true);
		Host.Frame(0.1f);
		Assert.Equal(17f, UI_element.time_world_h);
		Assert.Equal(0, App_SMS.Check_sms_status(0));
		var pizza = GameObject.Find("Pizza(Clone)");
		Assert.Null(pizza);
		Scene.Run(1.2f);
		Assert.Equal(1, App_SMS.Check_sms_status(0));
		Assert.True(game.gameUI.isHide_Controls);
		app.SetActive(true);
		Host.Frame(0.1f);
		Assert.Equal("m0", game.ui.text_message.text);
		Assert.True(m.pointers[0].activeSelf);

		var taxi = GameObject.Find("car_5(Clone)");
		Scene.Walk(game.player, taxi.transform.position);
		Scene.Run(4.2f);
		Assert.Equal(m.positions[0].position, taxi.transform.position);
		Assert.True(game.playerCamera.enabled);
		Assert.False(game.ui.player_vehicles[0].GetComponent<BikeComponents>().get_in_trigger.gameObject.activeSelf);
		Host.Frame(0.1f);
		Assert.Equal("m1", game.ui.text_talking.text);
		Assert.True(m.friend.anim.GetBool("IsTalking"));
		// Three skips after the friend talks remove the taxi, show m4, start the friend walking
		// and show warp 0.
		m.Skip_talk(); m.Skip_talk(); m.Skip_talk();
		Assert.False(taxi.activeSelf);
		Assert.Equal("m4", game.ui.text_message.text);
		Assert.True(m.friend.isMove);
		Assert.True(game.ui.warps[0].gameObject.activeSelf);

		// Setting temp_room to the pizzeria puts a pizza at its pizza point.
		game.ui.temp_room = pizzeria.gameObject;
		Host.Frame(0.1f);
		pizza = GameObject.Find("Pizza(Clone)");
		Assert.Equal(pizzeria.pizza_point.position, pizza.transform.position);
		Assert.Equal("m5", game.ui.text_talking.text);
		// take_pizza gives the pizza to the friend's IK and hides the take pointer. About 37 s
		// later it is released, the pointer returns and the work congratulation shows.
		m.Take_Message("take_pizza");
		Scene.Run(1.4f);
		Assert.Same(pizza, m.friend.GetComponent<IK_Manager_AI>().t_obj);
		Assert.False(pizzeria.pointers[1].gameObject.activeSelf);
		Scene.Run(35);
		Assert.Equal("m10", game.ui.text_talking.text);
		Scene.Run(2);
		Assert.False(m.friend.GetComponent<IK_Manager_AI>().t_obj);
		Assert.True(pizzeria.pointers[1].gameObject.activeSelf);
		Assert.True(game.ui.driving_licence_sources.image_cong_work.gameObject.activeSelf);
		Finished(m);
		Assert.True(game.ui.warps[3].gameObject.activeSelf);
	}
}
