/*
 * Checks the HUD by driving a fresh Game with Host.Frame and Scene.Run and reading PlayerPrefs and
 * UI widgets afterwards. The areas covered are the world clock and its lighting, money text,
 * queued congratulations, the licence display, the HUD switches and the cheat buttons. Most tests
 * set a PlayerPrefs key first, run a frame so startup code reads it, then assert on what the HUD
 * shows or writes back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
	/// <summary>
	/// Each test gets its own Game instance; ui is a property, so it is read from the game on every
	/// use.
	/// </summary>
	Game game = new Game();
	UI_element ui => game.ui;

	[Fact]
	public void The_clock_runs_and_is_saved_on_destroy()
	{
		// The stored hour is 23, yet after one frame the test expects the live hour to be 0 with
		// the night skybox.
		PlayerPrefs.SetFloat("time_world_h", 23);
		Host.Frame(0.1f);
		Assert.Equal(0f, UI_element.time_world_h);
		Assert.Same(ui.sky_night, RenderSettings.skybox);
		// The two readings fit one game minute per scene second: 1.5 s shows 0:01, and 11.5 s in
		// total shows 0:11.
		Scene.Run(1.5f);
		Assert.Equal("0:01", ui.text_time_world.text);
		Scene.Run(10f);
		Assert.Equal("0:11", ui.text_time_world.text);
		// Destroying the camera object writes the hour back to PlayerPrefs. The value is still 0
		// because the clock has not left its first hour.
		Object.Destroy(game.cam);
		Host.Frame(0.1f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("time_world_h"));
	}

	[Fact]
	public void Day_and_night_either_side_of_noon()
	{
		var material = new Material();
		// Only materials in materials_day_time get the _ReflectColor checks later in this test.
		ui.materials_day_time = new[] { material };
		PlayerPrefs.SetFloat("time_world_h", 5);
		Host.Frame(0.1f);
		// At hour 5 the light intensity is 0.45 and the sky is night. Moving to 6:59 switches to
		// the day sky.
		Assert.Equal(0.45f, ui.dir_Light.intensity, 3);
		Assert.Same(ui.sky_night, RenderSettings.skybox);
		UI_element.Set_World_Time(6, 59);
		Host.Frame(0.1f);
		Assert.Same(ui.sky_day, RenderSettings.skybox);
		UI_element.Set_World_Time(11, 59);
		Host.Frame(0.1f);
		// Near noon the intensity is 0.9, the ambient sky colour is white and the reflect red
		// channel is 0.36. At 17:59 these fall to 0.45 and 0.2345.
		Assert.Equal(0.9f, ui.dir_Light.intensity, 3);
		Assert.Equal(Color.white, RenderSettings.ambientSkyColor);
		Assert.Equal(0.36f, material.GetColor("_ReflectColor").r, 3);
		UI_element.Set_World_Time(17, 59);
		Host.Frame(0.1f);
		Assert.Equal(0.45f, ui.dir_Light.intensity, 3);
		Assert.Equal(0.2345f, material.GetColor("_ReflectColor").r, 3);
		UI_element.Set_World_Time(19, 59);
		Host.Frame(0.1f);
		Assert.Same(ui.sky_night, RenderSettings.skybox);

		// Turning light changes off sets intensity to 0.9 at once and keeps it there while the
		// time moves to 20:59. Turning them back on recomputes the intensity for that hour, which
		// gives 0.225.
		ui.Enable_change_light(false);
		Assert.Equal(0.9f, ui.dir_Light.intensity);
		UI_element.Set_World_Time(20, 59);
		Host.Frame(0.1f);
		Assert.Equal(0.9f, ui.dir_Light.intensity);
		ui.Enable_change_light(true);
		Assert.Equal(0.225f, ui.dir_Light.intensity, 3);
	}

	[Fact]
	public void The_money_text_follows_the_prefs()
	{
		// With no money set by the test, the first frame shows $200.
		Host.Frame(0.1f);
		Assert.Equal("$200", ui.text_player_money.text);
		// The gain appears in the add text within 0.3 s, with money clip 0 playing. The main text
		// reaches $250 only after the longer 5 s run.
		ui.add_Money(50);
		Scene.Run(0.3f);
		Assert.Equal("+$50", ui.text_player_money_add.text);
		Assert.Same(ui.audio_clip_money[0], ui.audioSorce_money.clip);
		Assert.True(ui.audioSorce_money.isPlaying);
		Scene.Run(5);
		Assert.Equal("$250", ui.text_player_money.text);
		// Writing the pref directly also animates: 250 down to 100 shows -$150 in the remove
		// colour, then settles on $100.
		PlayerPrefs.SetInt("player_money", 100);
		Scene.Run(0.3f);
		Assert.Equal("-$150", ui.text_player_money_add.text);
		Assert.Equal(ui.color_remove_money, ui.text_player_money_add.color);
		Scene.Run(5);
		Assert.Equal("$100", ui.text_player_money.text);

		// The not-enough message takes its text from the first localization module's name and
		// plays clip 2.
		ui.Not_enough_player_money();
		Assert.Equal(ui.localization_modules[0].name, ui.text_player_money_add.text);
		Assert.Same(ui.audio_clip_money[2], ui.audioSorce_money.clip);
	}

	[Fact]
	public void Congratulations_queue_until_ok()
	{
		Host.Frame(0.1f);
		var d = ui.driving_licence_sources;
		// The congratulation panel is the grandparent of the licence animator's object, so its
		// active state is checked there.
		var panel = d.anim_driving_licence_cong.transform.parent.parent.gameObject;
		d.name_buy_building = "Flat";
		// Two calls in a row: the first is shown now and the second waits. id_complete_aim records
		// both ids, and money lerping stays blocked until the queue is empty.
		ui.Congratulation(5, 0, 0);
		ui.Congratulation(3, 100, 0);
		Assert.True(panel.activeSelf);
		Assert.True(d.image_buy_building.gameObject.activeSelf);
		Assert.Equal("text_4Flat !", d.text_cong_des.text);
		Assert.False(d.text_money.gameObject.activeSelf);
		Assert.Equal("0403", PlayerPrefs.GetString("id_complete_aim"));
		Assert.False(ui.isCanLerp_money);

		// The first OK swaps the building image for the money image of the queued call, showing
		// 100$. The second OK closes the panel and allows money lerping again.
		ui.Button_ok_cong();
		Assert.True(panel.activeSelf);
		Assert.False(d.image_buy_building.gameObject.activeSelf);
		Assert.True(d.image_cong_money.gameObject.activeSelf);
		Assert.Equal("100$", d.text_money.text);
		ui.Button_ok_cong();
		Assert.False(panel.activeSelf);
		Assert.True(ui.isCanLerp_money);
	}

	[Fact]
	public void The_licence_congratulation_shows_the_earned_licences()
	{
		// DrLicence0 at 2 becomes 3 after startup and shows as owned. DrLicence1 at 1 stays
		// hidden.
		PlayerPrefs.SetInt("DrLicence0", 2);
		PlayerPrefs.SetInt("DrLicence1", 1);
		Host.Frame(0.1f);
		var d = ui.driving_licence_sources;
		Assert.Equal(3, PlayerPrefs.GetInt("DrLicence0"));
		Assert.True(d.my_licences[0].gameObject.activeSelf);
		Assert.False(d.my_licences[1].gameObject.activeSelf);
		PlayerPrefs.SetInt("DrLicence1", 2);
		// A licence congratulation hides OK for about 3 s. Then it promotes DrLicence1 from 2 to
		// 3, shows that licence and brings the OK button back.
		ui.Congratulation(1, 0, 0);
		Assert.False(ui.button_congratulation_ok.gameObject.activeSelf);
		Scene.Run(3.2f);
		Assert.Equal(3, PlayerPrefs.GetInt("DrLicence1"));
		Assert.True(d.cong_licences[1].gameObject.activeSelf);
		Assert.True(ui.button_congratulation_ok.gameObject.activeSelf);
		Assert.Equal("0003", PlayerPrefs.GetString("id_complete_aim"));
	}

	[Fact]
	public void Hud_switches_act_on_what_they_name()
	{
		// Both targets start with map_status 1 and are wired in before the first frame, so the HUD
		// finds them at startup.
		var warp = Scene.Add<Radar_target>("warp");
		warp.radar_source.radar_icon = Scene.Add<Image>("warp_icon");
		warp.map_status = 1;
		ui.warps = new[] { warp };
		var bike = Scene.Add<Radar_target>("bike");
		bike.radar_source.radar_icon = Scene.Add<Image>("bike_icon");
		bike.map_status = 1;
		ui.player_vehicles[0] = bike.gameObject;
		Host.Frame(0.1f);

		ui.Camera_render_mask(1);
		Assert.Equal(1, Camera.main.cullingMask);
		// Turning warps off deactivates the warp object and its radar icon. Turning them on again
		// brings the icon back.
		ui.Enable_Warps(false);
		Assert.False(warp.gameObject.activeSelf);
		Assert.False(warp.radar_source.radar_icon.gameObject.activeSelf);
		ui.Enable_Warps(true);
		Assert.True(warp.radar_source.radar_icon.gameObject.activeSelf);
		// The vehicle radar icon is disabled only after a frame has run. Turning it on takes
		// effect at once, both for the Image component and its object.
		ui.Enable_radar_vehicle(false);
		Host.Frame(0.1f);
		Assert.False(bike.radar_source.radar_icon.enabled);
		ui.Enable_radar_vehicle(true);
		Assert.True(bike.radar_source.radar_icon.enabled);
		Assert.True(bike.radar_source.radar_icon.gameObject.activeSelf);
	}

	[Fact]
	public void Cheat_buttons_change_their_prefs_and_dress_the_player()
	{
		var body = game.player.GetComponent<Player_body>();
		// Seven shirts and two headers give the cheat index 6 and the Hat_3 header something to
		// switch on.
		body.shirts = new GameObject[7];
		for (int i = 0; i < 7; i++) body.shirts[i] = Scene.Obj("shirt" + i, game.player.transform);
		body.headers = new[] { Scene.Obj("Hat_3", game.player.transform), Scene.Obj("Cap_0", game.player.transform) };
		Host.Frame(0.1f);

		// This cheat sets Muscles to 0.9 and dresses the player in shirt 6 and the first header,
		// hiding the others.
		ui.add_Build_demands();
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("Muscles"));
		Assert.True(body.shirts[6].activeSelf);
		Assert.False(body.shirts[0].activeSelf);
		Assert.True(body.headers[0].activeSelf);
		Assert.False(body.headers[1].activeSelf);
		ui.Save_steal_tuttorial();
		Assert.Equal(1, PlayerPrefs.GetInt("Thieflvl"));
		// Granting all licences sets DrLicence1 to 3 and also marks buy_car_0 as bought.
		ui.add_all_licencies();
		Assert.Equal(3, PlayerPrefs.GetInt("DrLicence1"));
		Assert.Equal(1, PlayerPrefs.GetInt("buy_car_0"));
		ui.Remove_licencies();
		Assert.Equal(0, PlayerPrefs.GetInt("DrLicence1"));
		ui.Remove_all_clothes();
		Assert.Equal(0, PlayerPrefs.GetInt("shirt6"));
		Assert.Equal(0, PlayerPrefs.GetInt("hat3"));
		// Remove_all zeroes the money, sets Fat to 0.75 and puts shirt 0 back on.
		ui.Remove_all();
		Assert.Equal(0, Game.money);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("Fat"));
		Assert.True(body.shirts[0].activeSelf);
		// Reloading records a request for level 1 instead of loading it.
		ui.Reload_lvl();
		Assert.Equal(1, Host.requested_level);
	}
}
