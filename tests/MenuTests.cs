/*
 * Checks the main menu's first-start defaults, language choice and buttons. Each test resets the
 * scene in the constructor and builds a menu on a tagged main camera.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	Main_Menu menu;
	Text title;

	Main_Menu Menu()
	{
		var cam = Scene.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var m = cam.AddComponent<Main_Menu>();
		m.anim_start = cam.AddComponent<Animator>();
		m.anim_start.enabled = false;
		m.panel_icons = Scene.Obj("icons");
		m.panel_options = Scene.Obj("options");
		m.panel_icons.SetActive(false);
		title = Scene.Text("title");
		// The title is bound to a Language module, so it shows the chosen language's name.
		m.localization_modules = new[] { Scene.Module("Language", title) };
		return m;
	}

	public MenuTests()
	{
		Scene.Reset();
		menu = Menu();
	}

	[Fact]
	public void First_start_sets_the_defaults_and_a_second_start_keeps_them()
	{
		// The first start writes defaults such as 200 money, hour 7 and traffic 13, marks
		// First_start and picks English.
		Host.Frame(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("option_sound"));
		Assert.Equal(13, PlayerPrefs.GetInt("option_traf_dencity"));
		Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
		Assert.Equal(7f, PlayerPrefs.GetFloat("time_world_h"));
		Assert.Equal(1, PlayerPrefs.GetInt("map_status_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("buy_car_12"));
		Assert.Equal(1, PlayerPrefs.GetInt("First_start"));
		Assert.Equal(0, PlayerPrefs.GetInt("language"));
		Assert.Equal("English", title.text);

		// A second menu after First_start keeps the changed money of 950.
		PlayerPrefs.SetInt("player_money", 950);
		Object.Destroy(menu.gameObject);
		Host.Frame(0.1f);
		Menu();
		Host.Frame(0.1f);
		Assert.Equal(950, PlayerPrefs.GetInt("player_money"));
	}

	[Fact]
	public void A_Russian_system_starts_in_Russian()
	{
		Host.system_language = SystemLanguage.Russian;
		Host.Frame(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Equal("Русский", title.text);
	}

	[Fact]
	public void Menu_buttons_show_the_panels_start_and_load_the_game()
	{
		Host.Frame(0.1f);
		// Button 0 shows icons and hides options, and button 1 does the reverse. Pressing 0 while
		// icons are already shown starts the animator, and -1 requests level 1.
		menu.Button_enter(0);
		Assert.True(menu.panel_icons.activeSelf);
		Assert.False(menu.panel_options.activeSelf);
		menu.Button_enter(1);
		Assert.True(menu.panel_options.activeSelf);
		Assert.False(menu.panel_icons.activeSelf);
		menu.Button_enter(0);
		menu.Button_enter(0);
		Assert.True(menu.anim_start.enabled);
		menu.Button_enter(-1);
		Assert.Equal(1, Host.requested_level);
	}
}
