// The host's part, as Unity would do it: the menu scene, Play, then the game scene with its clock and money.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static GameObject Main_camera()
	{
		var cam = new GameObject("Main Camera");
		// The tag matters: Camera.main picks the first active object tagged MainCamera that has an
		// enabled Camera, and the game scripts reach UI_element and GameUI through it.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	static Text Text(string name) => new GameObject(name, typeof(RectTransform)).AddComponent<Text>();

	static void Main()
	{
		// menu scene
		var menu_camera = Main_camera();
		var menu = menu_camera.AddComponent<Main_Menu>();
		menu.anim_start = menu_camera.AddComponent<Animator>();
		// Host.Frame skips a disabled Animator when it advances animator time, so this state's
		// time stays put.
		menu.anim_start.enabled = false;
		menu.panel_icons = new GameObject("Panel_icons");
		menu.panel_options = new GameObject("Panel_options");
		menu.localization_modules = new[] { new Localization_module { key_localization = "Language", text_target = new[] { Text("Language") } } };
		Host.Frame(0.02f);
		Console.WriteLine("Menu: language " + menu.localization_modules[0].name + ", money $" + PlayerPrefs.GetInt("player_money"));
		// Host.requested_level stays -1 unless this call reached Application.LoadLevel.
		menu.Button_enter(-1);
		Console.WriteLine("Play: the menu loads level " + Host.requested_level);
		UnityEngine.Object.Destroy(menu_camera);
		// Host.Frame ends by destroying what is due, so this frame removes the menu camera before
		// the game camera exists; Camera.main returns the first match in scene order.
		Host.Frame(0.02f);

		// game scene
		var player = new GameObject("Player");
		player.AddComponent<Player_body>().pants = new GameObject[0];
		var cam = Main_camera();
		var ui = cam.AddComponent<UI_element>();
		// GameUI.Update shows or hides playerControl every frame, so it needs an object before the
		// first frame.
		cam.AddComponent<GameUI>().panels.playerControl = new GameObject("Player_control");
		cam.AddComponent<PlayerCamera>();
		ui.player = player;
		ui.speed_time = 0.5f;
		ui.dir_Light = new GameObject("Light").AddComponent<Light>();
		ui.text_player_money = Text("Money");
		ui.text_player_money_add = Text("Money_add");
		ui.anim_player_money_add = ui.text_player_money_add.gameObject.AddComponent<Animator>();
		ui.anim_player_money_add.Play("add_money_hide");
		ui.audioSorce_money = cam.AddComponent<AudioSource>();
		ui.audio_clip_money = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		ui.text_time_world = Text("Time");
		ui.materials_day_time = new Material[0];
		ui.localization_modules = new Localization_module[0];
		ui.localization_modules_billing = new Localization_module[0];
		ui.driving_licence_sources = new UI_element.Driving_licence_sources { cong_licences = new Text[0], my_licences = new Text[0] };

		string clock = "", money = "";
		// 300 frames of 0.02 s simulate 6 s, so the 75 added at frame 150 arrives halfway through,
		// at 3 s.
		for (int frame = 0; frame < 300; frame++)
		{
			if (frame == 150) ui.add_Money(75);
			Host.Frame(0.02f);
			// Prints only when the text changes, so each clock or money value appears once.
			if (ui.text_time_world.text != clock) Console.WriteLine("Clock " + (clock = ui.text_time_world.text));
			if (ui.text_player_money.text != money) Console.WriteLine("Money " + (money = ui.text_player_money.text) + " " + ui.text_player_money_add.text);
		}
	}
}
