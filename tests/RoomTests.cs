/*
 * Tests for rooms whose people and prices depend on the world clock: a hotel lobby by day and by
 * night, a pizzeria that seats the player, serves a meal and starts a delivery job, and a bed that
 * either sells sleep or gives it free. Each builder sets the clock and PlayerPrefs, creates the
 * room inactive, fills its fields and wakes it with one frame. The tests then call the room's
 * buttons and step frames with Scene.Run, checking money, needs, time speed, the camera and the
 * controls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests
{
	Game game = new Game();

	/// <summary>
	/// Returns the first of the seven names that the current state of layer 0 matches, or null when
	/// none does.
	/// </summary>
	static string State(Animator a) => new[] { "BenchSittingIdle", "BenchSittingIdle2", "OfficeSittingReadingLeanBackIdle", "OfficeSittingHandRestFingerTap2", "CoffeeIdle", "PhoneIdle", "Talk_cycle_0" }
		.FirstOrDefault(s => a.GetCurrentAnimatorStateInfo(0).IsName(s));

	/// <summary>A room's exit: a Warp_Room with its enter circle, leading to a point with four children.</summary>
	static Warp_Room Exit(Transform parent)
	{
		var warp = Scene.Warp("WarpPoint", parent);
		warp.Point2 = Scene.Obj("outside").transform;
		// The four points sit at x = 0, 5, 10 and 15 on z = 50; the delivery test expects the bike
		// at the second one.
		for (int i = 0; i < 4; i++) Scene.Obj("point" + i, warp.Point2).transform.position = new Vector3(i * 5, 0, 50);
		return warp;
	}

	Hotel Hotel(int hour)
	{
		// The hour is written both to UI_element and to PlayerPrefs, so both hold it when the
		// hotel wakes.
		UI_element.Set_World_Time(hour, 0);
		PlayerPrefs.SetFloat("time_world_h", hour);
		var hotel = Scene.Inactive<Hotel>("hotel");
		hotel.anim_visitors = Enumerable.Range(0, 6).Select(i => Scene.Npc("visitor" + i, Scene.Obj("seat" + i).transform)).ToArray();
		// Six seated visitors: the first three start active and the last three inactive.
		foreach (var v in hotel.anim_visitors.Skip(3)) v.gameObject.SetActive(false);
		hotel.visitor_random_points = new[] { Scene.Obj("p0").transform, Scene.Obj("p1").transform };
		hotel.visitor_random_points[1].position = new Vector3(3, 0, 0);
		hotel.gameObject.SetActive(true);
		Host.Frame(0.1f);
		return hotel;
	}

	[Fact]
	public void Hotel_visitors_by_day_and_night()
	{
		// Each pass builds a new hotel, and the checks accept either state of v[3], so repeated
		// builds can reach both branches.
		for (int seed = 0; seed < 4; seed++)
		{
			var v = Hotel(10).anim_visitors;
			foreach (var lobby in v.Take(3).Where(a => a.gameObject.activeSelf))
				Assert.Contains(State(lobby), new[] { "BenchSittingIdle", "OfficeSittingReadingLeanBackIdle" });
			Assert.True(v[0].gameObject.activeSelf);
			if (v[3].gameObject.activeSelf)
			{
				Assert.Equal("Talk_cycle_0", State(v[3]));
				Assert.Equal("CoffeeIdle", State(v[4]));
				Assert.False(v[5].gameObject.activeSelf);
			}
			else Assert.Equal("PhoneIdle", State(v[5]));
		}
		var night = Hotel(22).anim_visitors;
		Assert.All(night.Take(3), a => Assert.False(a.gameObject.activeSelf));
	}

	Pizzeria Pizzeria()
	{
		var room = Scene.Obj("pizzeria_room");
		var p = Scene.Inactive<Pizzeria>("pizzeria", room.transform);
		p.time_multiplier = 2;
		// Index 2 is the exit warp and index 3 the job pointer; the work test reads both by index.
		p.pointers = new[] { Scene.Obj("eat_pointer").transform, Scene.Obj("work_pointer").transform, Exit(room.transform).transform, Scene.Obj("job_pointer").transform };
		p.pointers[0].position = new Vector3(0, 0, 30);
		p.anim_officiant = Scene.Npc("officiant");
		p.camera_eat = Scene.Obj("camera_eat").transform;
		// The eating camera's listener starts off; the meal test expects it on while eating and
		// off again afterwards.
		p.camera_eat.gameObject.AddComponent<AudioListener>().enabled = false;
		p.camera_eat.position = new Vector3(0, 3, 0);
		p.pos_player_after_eating = Scene.Obj("after_eating").transform;
		p.pos_player_after_eating.position = new Vector3(1, 0, 2);
		p.pos_food_after_eating = Scene.Obj("food_after").transform;
		p.pizza_point = Scene.Obj("pizza_point").transform;
		var tray = Scene.Obj("tray", p.transform).transform;
		// Meal 0 costs 15 with hungry 20, meal 1 costs 25 with hungry 30, and both give energy 10.
		p.pizzeria_meals = Enumerable.Range(0, 2).Select(i => new Pizzeria.Pizzeria_meal
		{
			name = "meal" + i, hungry = 20 + i * 10, energy = 10, cost = 15 + i * 10, sprite_meal = new Sprite(), key_localization = "Day",
			meal = Scene.Obj("meal" + i, tray),
			UI_sources = new Pizzeria_meal_UI { image_meal = Scene.Add<Image>("img"), text_name = Scene.Text("n"), text_energy = Scene.Text("e"), text_cost = Scene.Text("c") },
		}).ToArray();
		p.pizzeria_meals_UI_change = new Pizzeria_meal_UI { image_meal = Scene.Add<Image>("img"), text_name = Scene.Text("n"), text_energy = Scene.Text("e"), text_cost = Scene.Text("c") };
		p.pizzeria_words = new Pizzeria_words { text_food = Scene.Nested<Text>("food"), text_are_you_shure = Scene.Text("sure", Scene.Obj("sure_panel").transform) };
		// The order panel is the food text's grandparent, and it starts hidden.
		p.pizzeria_words.text_food.transform.parent.parent.gameObject.SetActive(false);
		p.camera_manager.cameras = new[] { new Mission_Cameras.Camera_source { speed_camera = 1, transforms = new Transform[2] } };
		p.anim_visitors = Enumerable.Range(0, 9).Select(i => Scene.Npc("visitor" + i)).ToArray();
		foreach (var v in p.anim_visitors) v.gameObject.SetActive(false);
		p.anim_worker = Scene.Npc("worker");
		p.anim_button_buy = Scene.Obj("buy").AddComponent<Animator>();
		PlayerPrefs.SetInt("option_sound", 1);
		p.gameObject.SetActive(true);
		game.ui.temp_room = p.gameObject;
		Host.Frame(0.1f);
		return p;
	}

	[Fact]
	public void Pizzeria_serves_a_meal()
	{
		var p = Pizzeria();
		var order = p.pizzeria_words.text_food.transform.parent.parent;
		// The order panel is expected to have moved into the HUD, next to the money text.
		Assert.Same(game.ui.text_player_money.transform.parent, order.parent);
		Assert.Equal("25$", p.pizzeria_meals[1].UI_sources.text_cost.text);
		// The energy label shows 30, which is meal 1's hungry value.
		Assert.Equal("30", p.pizzeria_meals[1].UI_sources.text_energy.text);
		Assert.Equal("Day", p.pizzeria_meals[1].UI_sources.text_name.text);

		p.Take_Message("eating");
		Assert.True(order.gameObject.activeSelf);
		Assert.Equal(p.camera_eat.position, game.cam.transform.position);
		Assert.True(game.gameUI.isHide_Controls);
		Assert.False(game.gameUI.panels.playerControl.activeSelf);
		// Eating switches the camera to layer_masks[1], which Game sets to 1; closing restores -1.
		Assert.Equal(1, Camera.main.cullingMask);

		game.ui.Button_temp_room(1);
		Assert.Equal("Day", p.pizzeria_meals_UI_change.text_name.text);
		Assert.True(p.anim_officiant.GetBool("Crouch"));
		// 0.8 s is eight frames, after which the officiant stands again and holds the tray, which
		// is the meal's parent.
		Scene.Run(0.8f);
		Assert.False(game.gameUI.panels.playerControl.activeSelf);
		Assert.False(p.anim_officiant.GetBool("Crouch"));
		Assert.Same(p.pizzeria_meals[1].meal.transform.parent.gameObject, p.anim_officiant.GetComponent<IK_Manager_AI>().t_obj);
		Assert.True(p.pizzeria_meals[1].meal.activeSelf);
		Assert.True(p.anim_button_buy.gameObject.activeSelf);

		PlayerPrefs.SetFloat("amount_hungry", 0.5f);
		game.ui.Button_temp_room(-2);
		// Buying meal 1 leaves 200 - 25 = 175 money and raises hungry by 0.3, from 0.5 to 0.8.
		Assert.Equal(175, Game.money);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("amount_hungry"), 3);
		Assert.Equal(0.5f, game.ui.speed_time);
		Assert.Equal("0201", PlayerPrefs.GetString("id_complete_aim"));
		Assert.True(p.camera_eat.GetComponent<AudioListener>().enabled);
		Scene.Run(0.5f);
		// Half a second later time runs at normal speed, the player, camera and controls are back,
		// and the listener is off again.
		Assert.Equal(1f, game.ui.speed_time);
		Assert.Equal(p.pos_player_after_eating.position, game.player.transform.position);
		Assert.True(game.playerCamera.enabled);
		Assert.False(game.gameUI.isHide_Controls);
		Assert.True(game.gameUI.panels.playerControl.activeSelf);
		Assert.False(p.anim_officiant.GetComponent<IK_Manager_AI>().t_obj);
		Assert.False(p.pizzeria_meals[1].meal.activeSelf);
		Assert.False(p.camera_eat.GetComponent<AudioListener>().enabled);

		PlayerPrefs.SetInt("player_money", 10);
		p.Button_message(-2);
		// With 10 money the meal's 25 cannot be paid, so money stays at 10 and the add-money text
		// shows text_0, which matches the key Scene.Modules gives the HUD's first module.
		Assert.Equal(10, Game.money);
		Assert.Equal("text_0", game.ui.text_player_money_add.text);
		p.Button_message(-3);
		Assert.False(order.gameObject.activeSelf);
		Assert.Equal(-1, Camera.main.cullingMask);
	}

	[Fact]
	public void Pizzeria_work_starts_the_delivery_on_the_bike()
	{
		var mission = Scene.Obj("Pizza_mission");
		Host.Register("Prefabs/Missions/Pizza_mission", mission);
		var bike = Scene.Obj("bike");
		bike.SetActive(false);
		game.ui.player_vehicles[0] = bike;
		var p = Pizzeria();
		p.Take_Message("working");
		Host.Frame(0.1f);
		Assert.True(bike.activeSelf);
		// The bike is placed at the exit's second outside point, (5, 0, 50).
		Assert.Equal(p.pointers[2].GetComponent<Warp_Room>().Point2.GetChild(1).position, bike.transform.position);
		Assert.True(game.ui.isMission);
		Assert.False(p.pointers[2].gameObject.activeSelf);
		Assert.False(p.pointers[3].gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("Pizza_mission(Clone)"));
	}

	sleep Bed(bool house)
	{
		PlayerPrefs.SetFloat("time_world_h", 9);
		var room = Scene.Obj("hotel_room");
		var warp = Exit(room.transform);
		var bed = Scene.Inactive<sleep>("bed", room.transform);
		bed.transform.position = new Vector3(0, 0, 10);
		Scene.Box(bed.gameObject, 2, true);
		bed.player_house = house;
		bed.point_camera = Scene.Obj("bed_camera");
		// A UI panel that stays hidden until the player steps onto the bed.
		bed.panel_sleep = Scene.Obj("panel_sleep", null, true);
		bed.panel_sleep.SetActive(false);
		bed.text_price_7am = Scene.Text("7am");
		bed.text_price_7pm = Scene.Text("7pm");
		bed.text_price_7clock = Scene.Text("7h");
		// Both camera transforms are the bed camera, and waking moves the player to (2, 0, 8).
		bed.camera_manager.cameras = new[] { new Mission_Cameras.Camera_source { transforms = new[] { bed.point_camera.transform, bed.point_camera.transform }, player_pos_after = Scene.Obj("wake_up").transform } };
		bed.camera_manager.cameras[0].player_pos_after.position = new Vector3(2, 0, 8);
		bed.gameObject.SetActive(true);
		Host.Frame(0.1f);
		// Walking onto the bed plus one more frame opens the sleep panel; the exit warp is then
		// turned off so that the tests can see whether waking brings it back.
		Scene.Walk(game.player, bed.transform.position);
		Host.Frame(0.1f);
		warp.gameObject.SetActive(false);
		return bed;
	}

	[Fact]
	public void Sleeping_in_the_hotel_is_paid_and_wakes_the_player()
	{
		var bed = Bed(false);
		Assert.True(bed.panel_sleep.activeSelf);
		Assert.Equal("21$", bed.text_price_7am.text);
		Assert.Equal("9$", bed.text_price_7pm.text);
		// These are the prices at 9 o'clock; sleep_time(1) matches the 7 pm choice, so it costs 9
		// and leaves 191.
		Assert.Equal("7$", bed.text_price_7clock.text);
		PlayerPrefs.SetFloat("amount_energy", 0.2f);
		bed.sleep_time(1);
		Assert.Equal(191, Game.money);
		Assert.Equal(0.2f + 9 * 0.071428575f, PlayerPrefs.GetFloat("amount_energy"), 3);
		// Time runs at 0.01 while the player sleeps; 5.6 s is 56 frames, after which the clock
		// reads 19.
		Assert.Equal(0.01f, game.ui.speed_time);
		Assert.Equal("0002", PlayerPrefs.GetString("id_complete_aim"));
		Assert.False(bed.panel_sleep.activeSelf);
		Scene.Run(5.6f);
		Assert.Equal(1f, game.ui.speed_time);
		Assert.Equal(19f, UI_element.time_world_h);
		Assert.Equal(new Vector3(2, 0, 8), game.player.transform.position);
		var warp = bed.transform.parent.GetComponentInChildren<Warp_Room>();
		Assert.True(warp.gameObject.activeSelf);
		Assert.True(warp.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
		Assert.True(game.playerCamera.enabled);
		Assert.False(game.gameUI.isHide_Controls);

		PlayerPrefs.SetInt("player_money", 5);
		// With 5 money the 7$ option is refused, and money stays at 5.
		bed.sleep_time(2);
		Assert.Equal(5, Game.money);
		Assert.Equal("text_0", game.ui.text_player_money_add.text);
	}

	[Fact]
	public void Sleeping_at_home_is_free()
	{
		var bed = Bed(true);
		Assert.False(bed.text_price_7am.gameObject.activeSelf);
		PlayerPrefs.SetFloat("amount_energy", 0.2f);
		bed.sleep_time(2);
		Assert.Equal(200, Game.money);
		// At home nothing is paid, and energy goes from 0.2 to 0.7.
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("amount_energy"), 3);
		Assert.Equal(bed.point_camera.transform.position, game.cam.transform.position);
		// Runs 421 frames of one second each.
		Scene.Run(421, 1);
		Assert.Equal(new Vector3(2, 0, 8), game.player.transform.position);
		Assert.Equal(-1, Camera.main.cullingMask);
		Assert.False(game.gameUI.isHide_Controls);
		// GetComponentInChildren skips inactive objects, so null here means the exit warp turned
		// off in Bed is not back after sleeping at home.
		Assert.Null(bed.transform.parent.GetComponentInChildren<Warp_Room>());
	}
}
