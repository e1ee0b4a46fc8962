/*
 * Builds the driving school room and the eating contest in code with the Scene and Host helpers,
 * then drives them through messages, button calls and simulated time. Each component is made
 * inactive, wired field by field and only then activated, and a single Host.Frame runs its
 * start-up against the PlayerPrefs values set beforehand. The tests check the results in
 * PlayerPrefs, UI texts, Game.money and the shared Game's player, camera and UI state. The Contest
 * helper sets the contest up for both contest tests, with the saved record and world hour as its
 * inputs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SchoolContestTests
{
	/// <summary>
	/// xUnit creates a new class instance for each test, so every test gets its own Game, and with
	/// it the player, camera and UI that the assertions read.
	/// </summary>
	Game game = new Game();

	static Driving_School_room.Driving_school_licence Licence(string id, int cost, int need_lvl) => new Driving_School_room.Driving_school_licence
	{
		id_licence = id, cost = cost, need_lvl = need_lvl, sprite_licence = new Sprite(),
		text_id_licence = Scene.Text("id", Scene.Obj(id + "_row").transform), text_cost = Scene.Text("cost", Scene.Obj(id + "_cost").transform),
		icon_licence = Scene.Add<Image>("icon"), text_need_id_licence = Scene.Text("need"), text_need_lvl = Scene.Text("lvl"), icon_need_licence = Scene.Add<Image>("need_icon"),
	};

	[Fact]
	public void Driving_school_sells_a_licence_and_starts_the_exam()
	{
		PlayerPrefs.SetInt("DrLicence1", 1);
		PlayerPrefs.SetInt("DrLicence2", 3);
		var s = Scene.Inactive<Driving_School_room>("school");
		s.ui_panel_driving_school_room = Scene.Obj("panel", s.transform, true).transform;
		s.licences = new[] { Licence("B", 300, 0), Licence("C", 500, 2), Licence("D", 900, 3) };
		s.text_cost_licence = Scene.Text("cost");
		s.text_question = Scene.Text("question", Scene.Obj("question").transform);
		s.button_no = Scene.Add<Button>("no");
		s.button_yes = Scene.Add<Button>("yes");
		s.anim_male = Scene.Npc("instructor");
		var walk = s.anim_male.gameObject.AddComponent<Simple_Movement_AI>();
		walk.anim = s.anim_male;
		walk.target_move = Scene.Obj("car_door").transform;
		walk.target_move.position = new Vector3(0, 0, 3);
		s.anim_button_buy = Scene.Obj("buy", null, true).AddComponent<Animator>();
		s.pos_male = Scene.Obj("pos_male").transform;
		s.head_trigger = Scene.Obj("head").transform;
		s.scr_Warp_Room = Scene.Warp("entrance");
		s.scr_Warp_Room.player = game.player;
		s.scr_Warp_Room.Point2 = Scene.Obj("inside").transform;
		s.pointers = new[] { Scene.Obj("p0"), Scene.Warp("exit").gameObject, Scene.Obj("p2") };
		s.anim_workers = new[] { Scene.Npc("worker") };
		s.anim_visitors = Enumerable.Range(0, 7).Select(i => Scene.Npc("visitor" + i, Scene.Obj("seat").transform)).ToArray();
		s.visitor_random_points = new[] { Scene.Obj("spot").transform };
		s.camera_place = Scene.Obj("camera_place").transform;
		s.camera_place.position = new Vector3(5, 2, 0);
		s.text_buy_button = Scene.Text("buy_text");
		s.icon_buy_button = Scene.Add<Image>("buy_icon");
		s.sprites_icon_buy_button = new[] { new Sprite(), new Sprite() };
		// Six localization modules feed the texts that come back as "text_N" in the assertions
		// below.
		s.localization_manager.translates = Scene.Modules(6);
		s.gameObject.SetActive(true);
		// This one frame runs the school's start-up, which fills the licence rows from the prefs
		// set above.
		Host.Frame(0.1f);
		Assert.Equal("300$", s.licences[0].text_cost.text);
		Assert.Equal("text_4", s.licences[1].text_cost.text);
		Assert.Equal("LVL2", s.licences[1].text_need_lvl.text);
		Assert.False(s.licences[2].text_id_licence.transform.parent.gameObject.activeSelf);
		Assert.Same(s.scr_Warp_Room.Point2, s.pointers[1].GetComponent<Warp_Room>().intermediate_Warp_Room);

		// The "lecences" message opens the panel, moves the main camera to camera_place, turns off
		// the player camera and hides the controls.
		s.SendMessage("Take_Message", "lecences");
		Assert.True(s.ui_panel_driving_school_room.gameObject.activeSelf);
		Assert.Equal(s.camera_place.position, game.cam.transform.position);
		Assert.False(game.playerCamera.enabled);
		Assert.True(game.gameUI.isHide_Controls);
		s.Change_licence(0);
		Assert.Equal("text_5", s.text_buy_button.text);
		Assert.Same(s.licences[0].text_cost.transform.parent, s.anim_button_buy.transform.parent);
		// With 100 money the 300 licence cannot be bought: the money-add text shows the module
		// text and the panel stays open.
		PlayerPrefs.SetInt("player_money", 100);
		s.Button_event(1);
		Assert.Equal("text_0", game.ui.text_player_money_add.text);
		Assert.True(s.ui_panel_driving_school_room.gameObject.activeSelf);
		// With 400 the purchase goes through and leaves 100. DrLicence0 and CurDrivingExam 0
		// record the bought licence, the panel and the entrance warp close, and the player camera
		// comes back.
		PlayerPrefs.SetInt("player_money", 400);
		s.Button_event(1);
		Assert.Equal(100, Game.money);
		Assert.Equal(1, PlayerPrefs.GetInt("DrLicence0"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurDrivingExam"));
		Assert.False(s.ui_panel_driving_school_room.gameObject.activeSelf);
		Assert.False(s.scr_Warp_Room.gameObject.activeSelf);
		Assert.True(game.playerCamera.enabled);
		// Three seconds let the instructor walk to the car door at (0,0,3) and stop there.
		Scene.Run(3);
		Assert.Equal(walk.target_move.position, walk.transform.position);
		Assert.False(walk.isMove);
		s.Change_licence(1);
		Assert.Equal("text_4", s.text_buy_button.text);
	}

	/// <summary>
	/// Stores hour - 1 as the world hour. For example, Contest(100, 19) saves 18, and after the
	/// contest the first test reads 21.
	/// </summary>
	Competition_Eating Contest(int record, int hour)
	{
		PlayerPrefs.SetInt("eat_comp_record", record);
		PlayerPrefs.SetFloat("time_world_h", hour - 1);
		game.cam.AddComponent<Characteristic>();
		var c = Scene.Inactive<Competition_Eating>("contest");
		c.panel_buttons = Scene.Obj("buttons");
		c.panel_gameplay = Scene.Obj("gameplay");
		c.panel_finish = Scene.Obj("finish");
		c.pointer_competition = Scene.Obj("pointer");
		c.images_target = Scene.Images("target", 2);
		c.target_colors = new[] { Color.red, Color.green, Color.white, new Color(0, 0, 1, 1) };
		c.color_add_scores = new[] { Color.green, Color.red };
		c.target_rotation = new float[4];
		c.text_add_scores = new[] { Scene.Text("add0"), Scene.Text("add1") };
		c.anim_add_scores = c.text_add_scores.Select(t => t.gameObject.AddComponent<Animator>()).ToArray();
		// Module 1 renders the score as "m1:\n<score>", which the first test reads after each
		// press.
		c.localization_modules = new[] { Scene.Module("m0", Scene.Text("wrong")), Scene.Module("m1", Scene.Text("score")), Scene.Module("m2", Scene.Text("s0"), Scene.Text("s1")), Scene.Module("m3", Scene.Text("record")) };
		c.timer_manager = new Timer_manager { text_timer = Scene.Text("timer", Scene.Obj("timer_panel").transform) };
		c.text_start_timer = Scene.Text("start_timer");
		c.burger_transform = Scene.Obj("burger").transform;
		c.anim_player_ik = Scene.Obj("hands").AddComponent<Animator>();
		c.IK_points = new[] { Scene.Obj("lh").transform, Scene.Obj("rh").transform };
		// The player seat and the camera point are one transform.
		c.point_player_sit = c.point_camera = Scene.Obj("sit").transform;
		c.oponents_burger_transform = new[] { Scene.Obj("b0").transform, Scene.Obj("b1").transform };
		c.oponents_point_sit = new[] { Scene.Obj("sit0").transform, Scene.Obj("sit1").transform };
		c.oponents_anim_ik = new[] { Scene.Obj("ik0").AddComponent<Animator>(), Scene.Obj("ik1").AddComponent<Animator>() };
		c.oponents_anim_human = new[] { Scene.Npc("rival0"), Scene.Npc("rival1") };
		c.panel_competition = Scene.Obj("panel", null, true).transform;
		// The opponents' start points are their seats.
		c.point_stay_start = c.oponents_point_sit;
		// Three podium stands at x = 0, 1 and 2. The winner ends on stand 0.
		c.point_stand = Enumerable.Range(0, 3).Select(i => { var t = Scene.Obj("stand" + i).transform; t.position = new Vector3(i, 0, 0); return t; }).ToArray();
		c.finish_obj = Scene.Obj("podium");
		c.finish_canvas = Scene.Obj("finish_canvas");
		c.Text_finish_position = new[] { Scene.Text("first"), Scene.Text("second"), Scene.Text("third") };
		c.aSource_clapping = c.gameObject.AddComponent<AudioSource>();
		c.camera_manager.cameras = new[] { new Mission_Cameras.Camera_source { transforms = new[] { c.point_camera }, target = Scene.Obj("look").transform }, new Mission_Cameras.Camera_source { transforms = new[] { c.point_camera } } };
		// Three messages keyed talk0 to talk2. talk1 and talk2 form the first-time briefing, and
		// talk0 is the message shown when entry is refused.
		c.message_manager.message_sources = Enumerable.Range(0, 3).Select(i => new Mission_Message.Message_source { key_localization = "talk" + i }).ToArray();
		c.food = Scene.Obj("food");
		c.gameObject.SetActive(true);
		Host.Frame(0.1f);
		return c;
	}

	[Fact]
	public void Eating_contest_played_to_a_new_record()
	{
		// A saved record of 100 and a stored hour of 18 let the contest start at once, with no
		// briefing.
		var c = Contest(100, 19);
		c.Take_Message("EnterCompetition");
		Assert.Equal("3", c.text_start_timer.text);
		Assert.True(game.gameUI.isHide_Controls);
		Assert.Equal(c.point_player_sit.position, game.player.transform.position);
		// 3.1 seconds outlast the countdown that starts at "3".
		Scene.Run(3.1f);
		// Index 4 matches none of the four colours, so it counts as a miss: "-15" shows, but the
		// score stays at 0 rather than going negative.
		c.Button_action(4);
		Assert.Equal("m1:\n0", c.localization_modules[1].text_target[0].text);
		Assert.Equal("-15", c.text_add_scores[0].text);
		// Eleven presses on the button whose colour index matches the current target, each worth
		// +10: 0 + 11 × 10 = 110.
		for (int i = 0; i < 11; i++)
			c.Button_action(System.Array.IndexOf(c.target_colors, c.images_target[c.id_target].color));
		Assert.Equal("m1:\n110", c.localization_modules[1].text_target[0].text);
		Assert.Equal("+10", c.text_add_scores[1].text);
		// The 60-second round runs out, leaving "Time 0:00".
		Scene.Run(60);
		Assert.Equal("Time 0:00", c.timer_manager.text_timer.text);
		// The podium follows. The player is first with 110, stands on stand 0 and plays the Joy
		// animation.
		Scene.Run(3.2f);
		Assert.Equal("1.\n110", c.Text_finish_position[0].text);
		Assert.Equal(c.point_stand[0].position, game.player.transform.position);
		Assert.True(game.ik.anim.GetCurrentAnimatorStateInfo(0).IsName("Joy"));
		// After the finish, 110 beats the old record of 100 and is saved, money reaches 350, the
		// world hour reads 21 and the controls come back.
		Scene.Run(6.5f);
		Assert.Equal(350, Game.money);
		Assert.Equal(110, PlayerPrefs.GetInt("eat_comp_record"));
		Assert.Equal("你创造了新纪录: 110", game.ui.driving_licence_sources.text_cong_des.text);
		Assert.Equal(21f, UI_element.time_world_h);
		Assert.False(game.gameUI.isHide_Controls);
	}

	[Fact]
	public void Eating_contest_briefs_the_first_time_and_waits_for_the_evening()
	{
		// A saved record of 0 makes the first entry play the briefing. A stored hour of 11 is
		// still not evening.
		var c = Contest(0, 12);
		c.Take_Message("EnterCompetition");
		Assert.Equal("talk1", game.ui.text_talking.text);
		c.Skip_talk();
		Assert.Equal("talk2", game.ui.text_talking.text);
		c.Skip_talk();
		Assert.False(game.ui.text_talking.transform.parent.gameObject.activeSelf);
		// Once the briefing ends, the saved record is 735 instead of 0, and the countdown starts
		// anyway.
		Assert.Equal(735, PlayerPrefs.GetInt("eat_comp_record"));
		Assert.Equal("3", c.text_start_timer.text);
		// 73 seconds let that contest run out before the player tries to enter again.
		Scene.Run(73);
		// At hour 12 a second entry is refused with talk0.
		c.Take_Message("EnterCompetition");
		Assert.Equal("talk0", game.ui.text_message.text);
		// Setting the hour to 19 directly lets entry go ahead, which switches on the hands IK
		// object.
		UI_element.time_world_h = 19;
		c.Take_Message("EnterCompetition");
		Assert.True(c.anim_player_ik.gameObject.activeSelf);

		// A record already at 735 skips the briefing, so the midday refusal shows at once and its
		// message animator reaches Message_Disable after 6.1 seconds.
		c = Contest(735, 12);
		c.Take_Message("EnterCompetition");
		Assert.Equal("talk0", game.ui.text_message.text);
		Scene.Run(6.1f);
		Assert.True(game.ui.text_message.transform.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Message_Disable"));
	}
}
