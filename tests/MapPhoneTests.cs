/*
 * Covers the map manager, the owned-buildings panel, buying and selling a building, the SMS app,
 * the buy-home SMS tutorial and the call app. Helpers build each component from scene objects,
 * assign every field the code reads, and only then run frames. Shared state is passed through
 * PlayerPrefs keys such as map_status_N, sms_N and Story_mission. Static App_SMS calls let tests
 * change message state without holding the component.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapPhoneTests
{
	Game game = new Game();

	/// <summary>
	/// Builds a map manager with count radar targets, toggles and icons at matching indices, and
	/// registers it on gameUI so other components can reach it.
	/// </summary>
	Map_manager Map(int count)
	{
		var map = Scene.Add<Map_manager>("map");
		map.ratar_targets = Enumerable.Range(0, count).Select(i => Scene.Radar("target" + i)).ToArray();
		map.toggles = Enumerable.Range(0, count).Select(i => Scene.Add<Toggle>("toggle" + i)).ToArray();
		map.icons = Scene.Images("icon", count);
		game.gameUI.scr_Map_manager = map;
		return map;
	}

	[Fact]
	public void Map_loads_and_changes_what_is_marked()
	{
		// Target 0 starts marked in prefs and the others start unmarked.
		PlayerPrefs.SetInt("map_status_0", 1);
		var map = Map(3);
		Host.Frame(0.1f);
		var t = map.ratar_targets;
		// After one frame the manager has disabled itself. It has copied each target's sprite to
		// its icon and set toggles and radar icons from the saved status.
		Assert.False(map.enabled);
		Assert.Same(t[1].radar_source.sprite, map.icons[1].sprite);
		Assert.True(map.toggles[0].isOn);
		Assert.False(map.toggles[1].isOn);
		Assert.True(t[0].radar_source.radar_icon.gameObject.activeSelf);
		Assert.False(t[1].radar_source.radar_icon.gameObject.activeSelf);

		// Take_id_toggle picks the target before Change applies to it. Change saves map_status and
		// updates both the icon and the toggle.
		map.Take_id_toggle(1);
		map.Change(true);
		Assert.Equal(1, PlayerPrefs.GetInt("map_status_1"));
		Assert.True(t[1].radar_source.radar_icon.gameObject.activeSelf);
		Assert.True(map.toggles[1].isOn);
		map.Take_id_toggle(0);
		map.Change(false);
		Assert.Equal(0, PlayerPrefs.GetInt("map_status_0"));
		Assert.False(t[0].radar_source.radar_icon.gameObject.activeSelf);

		// Place_in_border reactivates a disabled target, marks it in border, shows its icon and
		// saves status 1. UnPlace_in_border undoes the border, toggle and icon.
		t[2].gameObject.SetActive(false);
		map.Place_in_border(2);
		Host.Frame(0.1f);
		Assert.True(t[2].gameObject.activeSelf);
		Assert.True(t[2].radar_source.isInBorder);
		Assert.True(t[2].radar_source.radar_icon.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("map_status_2"));
		map.UnPlace_in_border(2);
		Host.Frame(0.1f);
		Assert.False(t[2].radar_source.isInBorder);
		Assert.False(map.toggles[2].isOn);
		Assert.False(t[2].radar_source.radar_icon.gameObject.activeSelf);

		// A target removed with Add_Remove_Target(false) hides its icon. After being added back,
		// Disable hides it again once a frame runs.
		t[1].Add_Remove_Target(false);
		Assert.False(t[1].radar_source.radar_icon.gameObject.activeSelf);
		t[1].Add_Remove_Target(true);
		t[1].Disable();
		Host.Frame(0.1f);
		Assert.False(t[1].radar_source.radar_icon.gameObject.activeSelf);
	}

	[Fact]
	public void Your_buildings_panel_shows_what_is_owned_and_places_it_on_the_map()
	{
		var map = Map(5);
		// The panel is created inactive and activated only after every field below is set.
		var panel = Scene.Inactive<Progr_static_buildings>("buildings");
		panel.checks = new[] { Scene.Obj("check0"), Scene.Obj("check1") };
		panel.icons = Scene.Images("building", 2);
		panel.image_bg = Scene.Images("bg", 2);
		// Six colours serve two buildings. For the owned building 1, the test expects its icon
		// green and its background red.
		panel.colors = new[] { Color.white, Color.green, Color.white, Color.green, Color.white, Color.red };
		panel.sprites = new[] { new Sprite(), new Sprite() };
		panel.image_icon_question = Scene.Add<Image>("question_icon");
		panel.text_icon_question = Scene.Text("question");
		panel.text_your_buildings = Scene.Text("your_buildings");
		// get_money feeds the income text, giving 80/Day for building 1. id_in_map links building
		// 1 to map target 4.
		panel.get_money = new[] { 30, 80 };
		panel.id_in_map = new[] { 3, 4 };
		panel.localization_manager = Enumerable.Range(0, 2).Select(i => new Localization_manager
		{
			translates = new[] { new Localization_module { name = "Building " + i, text_target = new[] { Scene.Text("name" + i) } }, Scene.Module(null, Scene.Text("income" + i)) }
		}).ToArray();
		var buy_texts = new[] { Scene.Text("buy0"), Scene.Text("buy1") };
		panel.localization_module = new[] { Scene.Module(null, buy_texts) };
		// Only flat_1 is owned, so only its check shows and its buy text hides.
		panel.pprefs_keys = new[] { "shop_0", "flat_1" };
		panel.scr_Map_manager = map;
		panel.panel_choise = Scene.Obj("choice");
		PlayerPrefs.SetInt("flat_1", 1);
		panel.gameObject.SetActive(true);
		Host.Frame(0.1f);

		Assert.Equal("Your buildings", panel.text_your_buildings.text);
		Assert.Equal("You get money 80/Day", panel.localization_manager[1].translates[1].text_target[0].text);
		Assert.False(panel.checks[0].activeSelf);
		Assert.True(panel.checks[1].activeSelf);
		Assert.Equal(Color.green, panel.icons[1].color);
		Assert.Equal(Color.red, panel.image_bg[1].color);
		Assert.True(buy_texts[0].gameObject.activeSelf);
		Assert.False(buy_texts[1].gameObject.activeSelf);

		// Choosing a building opens the question panel with that building's sprite and name.
		// Enabling it on the minimap places target 4, saves status 1 and closes the panel.
		panel.Chose_build(1);
		Assert.True(panel.panel_choise.activeSelf);
		Assert.Same(panel.sprites[1], panel.image_icon_question.sprite);
		Assert.Equal("Building 1", panel.text_icon_question.text);
		panel.Enable_in_minimap(true);
		Assert.True(map.ratar_targets[4].radar_source.isInBorder);
		Assert.Equal(1, PlayerPrefs.GetInt("map_status_4"));
		Assert.False(panel.panel_choise.activeSelf);
		// The panel must be chosen again before disabling, because Enable_in_minimap closes it.
		panel.Chose_build(1);
		panel.Enable_in_minimap(false);
		Assert.Equal(0, PlayerPrefs.GetInt("map_status_4"));
	}

	/// <summary>
	/// Builds a purchasable flat with a 2-unit trigger box at the origin. Costs are 150 to buy and
	/// 60 back on sale, and the player is parked 10 units away.
	/// </summary>
	Pointer_Buy_room Building()
	{
		var b = Scene.Inactive<Pointer_Buy_room>("building");
		Scene.Box(b.gameObject, 2, true);
		b.costs = new[] { 150, 60 };
		b.reaction_tag = "Player";
		b.pprefs_key = "flat";
		b.m_render = Scene.Obj("sign", b.transform).AddComponent<MeshRenderer>();
		b.sprites = new[] { new Sprite(), new Sprite() };
		b.image_buy = Scene.Add<Image>("buy");
		b.text_buy = Scene.Text("buy_text");
		b.panel_sale = Scene.Obj("sale", b.transform, true).transform;
		b.panel_sale.gameObject.SetActive(false);
		b.sprite_this_build = new Sprite();
		b.image_icon_sale = Scene.Add<Image>("sale_icon");
		// The second module supplies the sale text, which the test expects to include the sale
		// price, ($60).
		b.localization_module = new[] { Scene.Module("Hold"), Scene.Module("Your_buildings", Scene.Text("sale_text")) };
		b.Enable_objects = new[] { Scene.Obj("sofa") };
		b.scr_Radar_target = Scene.Radar("building_radar");
		b.gameObject.SetActive(true);
		game.player.transform.position = new Vector3(10, 0, 0);
		Host.Frame(0.1f);
		return b;
	}

	[Fact]
	public void Buying_and_selling_a_building()
	{
		var b = Building();
		Assert.Equal("$150", b.text_buy.text);
		Assert.False(b.Enable_objects[0].activeSelf);
		Assert.Equal("Your buildings ($60)", b.localization_module[1].text_target[0].text);

		// Walking into the trigger with 200 buys the flat: 200 - 150 = 50. The flat key is saved,
		// the furniture appears, the price text becomes the $60 sale value and a building
		// congratulation is queued.
		Scene.Walk(game.player, Vector3.zero);
		Assert.Equal(50, Game.money);
		Assert.Equal(1, PlayerPrefs.GetInt("flat"));
		Assert.True(b.Enable_objects[0].activeSelf);
		Assert.Equal("$60", b.text_buy.text);
		var d = game.ui.driving_licence_sources;
		Assert.Same(b.sprite_this_build, d.image_buy_building.sprite);
		Assert.Equal("text_4Your buildings !", d.text_cong_des.text);

		Scene.Walk(game.player, new Vector3(10, 0, 0));
		Assert.True(b.m_render.gameObject.activeSelf);
		// Re-entering an owned flat opens the sale panel, parented beside the HUD money text.
		Scene.Walk(game.player, Vector3.zero);
		Assert.True(b.panel_sale.gameObject.activeSelf);
		Assert.Same(game.ui.text_player_money.transform.parent, b.panel_sale.parent);
		// Selling refunds 60, giving 50 + 60 = 110. The flat is cleared, the panel and furniture
		// hide, and the building's radar target is placed on the map.
		b.Button_action(1);
		Assert.Equal(110, Game.money);
		Assert.Equal(0, PlayerPrefs.GetInt("flat"));
		Assert.False(b.Enable_objects[0].activeSelf);
		Assert.False(b.panel_sale.gameObject.activeSelf);
		Assert.True(b.scr_Radar_target.radar_source.isInBorder);
		Assert.Equal(1, PlayerPrefs.GetInt("map_status_10"));

		// With 110 below the 150 price, re-entering buys nothing and shows the not-enough text
		// instead.
		Scene.Walk(game.player, new Vector3(10, 0, 0));
		Scene.Walk(game.player, Vector3.zero);
		Assert.Equal(110, Game.money);
		Assert.Equal("text_0", game.ui.text_player_money_add.text);
	}

	/// <summary>
	/// Attaches an SMS app with four messages keyed sms_0 to sms_3 and calls Initialization before
	/// returning.
	/// </summary>
	App_SMS Phone(GameObject app)
	{
		var phone = app.AddComponent<App_SMS>();
		phone.sms = Enumerable.Range(0, 4).Select(i =>
		{
			var s = Scene.Add<SMS>("sms" + i, app.transform);
			s.pprefs_key = "sms_" + i;
			s.key_loc_sender = "Day";
			s.key_loc_sms = "Time";
			s.text_sender = Scene.Text("sender", s.transform);
			s.text_sms = Scene.Text("text", s.transform);
			s.image_new = Scene.Add<Image>("new", s.transform);
			return s;
		}).ToArray();
		phone.go_new_sms_ident = new[] { Scene.Obj("new_mark") };
		phone.Initialization();
		return phone;
	}

	[Fact]
	public void Sms_arrive_and_are_read()
	{
		var app = Scene.Obj("app_sms", null, true);
		var phone = Phone(app);
		app.SetActive(false);
		Host.Frame(0.1f);
		// Activating an SMS while the app is closed sets its status to 1 and shows the new-message
		// marker.
		App_SMS.Active_SMS(2);
		Assert.Equal(1, App_SMS.Check_sms_status(2));
		Assert.True(phone.go_new_sms_ident[0].activeSelf);
		// Opening the app shows only the arrived message, sets its status to 2, clears the marker
		// and fills both texts from its keys.
		app.SetActive(true);
		Host.Frame(0.1f);
		var sms = phone.sms[2];
		Assert.True(sms.gameObject.activeSelf);
		Assert.True(sms.image_new.gameObject.activeSelf);
		Assert.False(phone.sms[0].gameObject.activeSelf);
		Assert.Equal(2, App_SMS.Check_sms_status(2));
		Assert.False(phone.go_new_sms_ident[0].activeSelf);
		Assert.Equal("Day", sms.text_sender.text);
		Assert.Equal("Time", sms.text_sms.text);
		// The new badge hides only after the app is opened a second time.
		app.SetActive(false);
		app.SetActive(true);
		Assert.False(sms.image_new.gameObject.activeSelf);
		// Save_state 3 hides the message and 2 shows it again. Deactive_SMS hides it and sets
		// status 0.
		sms.Save_state(3);
		Assert.False(sms.gameObject.activeSelf);
		sms.Save_state(2);
		Assert.True(sms.gameObject.activeSelf);
		App_SMS.Deactive_SMS(2);
		Assert.False(sms.gameObject.activeSelf);
		Assert.Equal(0, App_SMS.Check_sms_status(2));
	}

	[Fact]
	public void The_buy_home_sms_starts_the_next_mission()
	{
		var app = Scene.Obj("app_sms", null, true);
		Phone(app);
		var map = Map(4);
		var next = Scene.Obj("mission_1");
		next.SetActive(false);
		game.gameUI.story_missions = new[] { Scene.Obj("mission_0"), next };
		var tut = Scene.Add<Tut_sms_buy_home>("tut_sms_buy_home");
		Host.Frame(0.1f);
		// SMS 3 has not arrived by 29.5 s and has arrived by 34.5 s.
		Scene.Run(29.5f, 0.5f);
		Assert.Equal(0, App_SMS.Check_sms_status(3));
		Scene.Run(5, 0.5f);
		Assert.Equal(1, App_SMS.Check_sms_status(3));
		// Reopening the app and running two frames advances Story_mission to 1. It activates the
		// next mission, places map targets 2 and 3 and destroys the tutorial.
		app.SetActive(false);
		app.SetActive(true);
		Host.Frame(0.1f);
		Host.Frame(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("Story_mission"));
		Assert.True(next.activeSelf);
		Assert.True(map.ratar_targets[2].radar_source.isInBorder);
		Assert.True(map.ratar_targets[3].radar_source.isInBorder);
		Assert.False(tut);
	}

	[Fact]
	public void With_the_home_bought_the_story_advances_at_once()
	{
		Phone(Scene.Obj("app_sms", null, true));
		// With b_home already set, the first frame advances the story and removes the tutorial
		// without waiting for the SMS.
		PlayerPrefs.SetInt("b_home", 1);
		var next = Scene.Obj("mission_1");
		next.SetActive(false);
		game.gameUI.story_missions = new[] { Scene.Obj("mission_0"), next };
		var tut = Scene.Add<Tut_sms_buy_home>("tut_sms_buy_home");
		Host.Frame(0.1f);
		Assert.True(next.activeSelf);
		Assert.False(tut);
	}

	/// <summary>
	/// Builds a call app with two callers. Check 0 needs the player in a car; check 1 sends
	/// Button_ShowBigMap to the camera object when the call connects.
	/// </summary>
	App_call Calls()
	{
		var call = Scene.Inactive<App_call>("app_call");
		call.images_callers = new[] { Scene.Add<Image>("caller0"), Scene.Add<Image>("caller1") };
		call.images_callers[1].sprite = new Sprite();
		call.text_callers = new[] { Scene.Text("name0"), Scene.Text("name1") };
		call.text_callers[1].text = "Taxi";
		call.image_call = Scene.Add<Image>("call_picture");
		call.panel_head = Scene.Obj("head");
		call.panel_content_calls = Scene.Obj("calls");
		call.panel_call = Scene.Obj("call");
		call.call_services = new[] { Scene.Obj("service0"), Scene.Obj("service1") };
		call.text_name_talker = Scene.Text("talker");
		call.text_call_time = Scene.Text("call_time", call.panel_call.transform);
		call.text_advice = Scene.Text("advice");
		call.aSource = call.gameObject.AddComponent<AudioSource>();
		call.call_checks = new[]
		{
			new App_call.Call_Checks { isSitInCar = true },
			new App_call.Call_Checks { message_taker = game.cam, message_name_taker = "Button_ShowBigMap" },
		};
		// The clips are registered under their resource paths so the app can load them by name.
		Host.Register("Sounds/UI/Phone_call", new AudioClip { name = "ring" });
		Host.Register("Sounds/UI/Hello_how_can_i_help_you", new AudioClip { name = "hello" });
		call.gameObject.SetActive(true);
		Host.Frame(0.1f);
		return call;
	}

	[Fact]
	public void A_call_rings_is_answered_and_opens_its_service()
	{
		var call = Calls();
		// Calling caller 1 opens the call panel with that caller's picture and name and plays the
		// ring on loop.
		call.Call(1);
		Assert.True(call.panel_call.activeSelf);
		Assert.False(call.panel_head.activeSelf);
		Assert.Same(call.images_callers[1].sprite, call.image_call.sprite);
		Assert.Equal("Taxi", call.text_name_talker.text);
		Assert.Equal("ring", call.aSource.clip.name);
		Assert.True(call.aSource.loop);
		// After about 2 s the hello clip plays and the big map opens. After 1.5 s more the service
		// panel appears and the call timer has started.
		Scene.Run(2.1f);
		Assert.Equal("hello", call.aSource.clip.name);
		Assert.True(game.gameUI.panels.bigMap.activeSelf);
		Assert.False(call.call_services[1].activeSelf);
		Scene.Run(1.5f);
		Assert.True(call.call_services[1].activeSelf);
		Assert.StartsWith("00:0", call.text_call_time.text);
		Assert.NotEqual("00:00", call.text_call_time.text);
		call.Button_end_call();
		Assert.True(call.panel_head.activeSelf);
		Assert.False(call.panel_call.activeSelf);
	}

	[Fact]
	public void A_taxi_call_needs_the_player_in_a_car()
	{
		var call = Calls();
		// With the player on foot the taxi call is refused: no call panel, and advice text_10 is
		// faded to alpha 0.
		call.Call(0);
		Assert.False(call.panel_call.activeSelf);
		Assert.Equal("text_10", call.text_advice.text);
		Assert.Equal(0, call.text_advice.crossfade_alpha);
		var car = Scene.Obj("car");
		car.AddComponent<CarComponents>();
		// Pointing the vehicle camera at an object with CarComponents is enough for the in-car
		// check to pass.
		game.vehicleCamera.target = car.transform;
		call.Call(0);
		Assert.True(call.panel_call.activeSelf);
		call.Button_end_call();
		Assert.False(call.aSource.isPlaying);
	}
}
