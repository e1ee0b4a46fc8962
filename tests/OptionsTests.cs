/*
 * Tests for the options panel and its loader. The first test builds a main menu and an Options
 * panel, runs one start-up frame and checks the defaults. It then presses the sound, language and
 * traffic buttons and reads PlayerPrefs and the texts. The second test stores sound and traffic
 * prefs before a loader wakes on a traffic spawner in the game scene, then checks that both values
 * were applied.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests
{
	[Fact]
	public void Options_toggle_sound_and_language_and_set_the_traffic()
	{
		// Reset sets the language back to English, which the first language assert relies on.
		Scene.Reset();
		var cam = Scene.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var menu = cam.AddComponent<Main_Menu>();
		menu.anim_start = cam.AddComponent<Animator>();
		menu.panel_icons = Scene.Obj("icons");
		menu.panel_options = Scene.Obj("options");
		var menu_text = Scene.Text("menu_text");
		menu.localization_modules = new[] { Scene.Module("Your_buildings", menu_text) };
		var options = Scene.Add<Options>("options");
		options.image_sound = Scene.Add<Image>("sound");
		options.panel_image_sound = Scene.Obj("sound_off");
		options.text_id_language = Scene.Text("language");
		options.slider_traffic_dencity = Scene.Add<Slider>("traffic");
		var options_text = Scene.Text("options_text");
		options.localization_modules = new[] { Scene.Module("Language"), Scene.Module("Time", options_text) };
		Host.Frame(0.1f);
		Assert.Equal(1f, options.image_sound.color.a);
		Assert.False(options.panel_image_sound.activeSelf);
		Assert.Equal("English", options.text_id_language.text);
		// The slider starts at 13's place in the 5 to 40 range: (13 - 5) / (40 - 5) = 8/35, about
		// 0.229.
		Assert.Equal(Mathf.InverseLerp(5, 40, 13), options.slider_traffic_dencity.value);

		options.Button_Sounds();
		Assert.Equal(0, PlayerPrefs.GetInt("option_sound"));
		Assert.Equal(0.3f, options.image_sound.color.a);
		Assert.True(options.panel_image_sound.activeSelf);
		options.Button_Sounds();
		Assert.Equal(1, PlayerPrefs.GetInt("option_sound"));
		Assert.False(options.panel_image_sound.activeSelf);

		options.Button_language();
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Equal("Русский", options.text_id_language.text);
		Assert.Equal("Время", options_text.text);
		// This module belongs to Main_Menu, not Options, so the language button is expected to
		// rewrite texts outside its own panel too.
		Assert.Equal("Ваши здания", menu_text.text);
		options.Button_language();
		Assert.Equal("Your buildings", menu_text.text);

		options.slider_traffic_dencity.value = 1;
		options.Button_Trafic_dencity();
		// A slider at 1 maps to the top of the 5 to 40 range.
		Assert.Equal(40, PlayerPrefs.GetInt("option_traf_dencity"));
	}

	[Fact]
	public void Options_loader_applies_sound_and_traffic_in_the_game_scene()
	{
		var game = new Game();
		PlayerPrefs.SetInt("option_sound", 0);
		PlayerPrefs.SetInt("option_traf_dencity", 27);
		var traffic = Scene.Add<TSTrafficSpawner>("traffic");
		traffic.gameObject.AddComponent<Options_loader>();
		Host.Frame(0.1f);
		Assert.False(game.cam.GetComponent<AudioListener>().enabled);
		Assert.Equal(27, traffic.Amount);
	}
}
