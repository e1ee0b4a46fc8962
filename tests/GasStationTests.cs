/*
 * Tests refuelling: a car with a 50 litre tank saved at 0.4 drives into a pump Pointer that
 * reports "Vehicle" objects to the Gas_Station, parks on a place checked by Parking_manager and
 * then buys fuel at 2 per litre. The constructor wires the station, pointer and parking manager
 * while they are inactive, activates them together and walks the player to the car.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GasStationTests
{
	Game game = new Game();
	Gas_Station station;
	GameObject car;
	RCCCarControllerV2 controller;

	public GasStationTests()
	{
		// 0.4 of 50 litres is 20, so 30 litres are missing; at 2 per litre this gives the slider
		// maximum of 30 and the full-tank price of "60".
		PlayerPrefs.SetFloat("fuel_car", 0.4f);
		station = Scene.Inactive<Gas_Station>("gas_station");
		station.cost_1_Lit = 2;
		var pointer = Scene.Inactive<Pointer>("pump_pointer");
		Scene.Box(pointer.gameObject, 6, true);
		pointer.reaction_tags = new[] { "Vehicle" };
		pointer.object_taker = station.gameObject;
		pointer.name_taker = "Take_Message";
		pointer.mode = types_message.m_object;
		pointer.name_additional_taker = "Take_additional_Message";
		station.pointers = new[] { pointer.transform };
		var place = Scene.Obj("parking_place");
		// The place is on layer 8, the only layer in the parking manager's mask 1 << 8.
		place.layer = 8;
		Scene.Box(place, 1).size = new Vector3(6, 0.2f, 6);
		place.SetActive(false);
		station.parking_places = new[] { place };
		var parking = station.scr_parking_manager = Scene.Inactive<Parking_manager>("parking");
		parking.layerMask = 1 << 8;
		parking.image_parking = Scene.Add<Image>("fill", Scene.Obj("parking", null, true).transform);
		parking.image_parking_hold = Scene.Add<Image>("hold", Scene.Obj("parking_hold", null, true).transform);
		parking.text_hold = Scene.Text("hold_text");
		parking.panel_parking = Scene.Obj("panel_parking", null, true);
		parking.anim = parking.panel_parking.AddComponent<Animator>();
		station.ui_panel = Scene.Obj("fuel_panel", station.transform, true).transform;
		station.ui_panel.gameObject.SetActive(false);
		station.sliders = new[] { Scene.Add<Slider>("slider") };
		station.text_cost = new[] { Scene.Text("c0"), Scene.Text("c1"), Scene.Text("c2") };
		station.text_cost_mobile = new[] { Scene.Text("m0"), Scene.Text("m1"), Scene.Text("m2") };
		station.text_litrs = Scene.Text("litres");
		station.text_litrs_mobile = Scene.Text("litres_mobile");
		station.text_tank_full = Scene.Text("full");
		station.text_tank_full_mobile = Scene.Text("full_mobile");
		station.panel_content = Scene.Obj("content");
		station.panel_content_mobile = Scene.Obj("content_mobile");
		station.localization_modules = Scene.Modules(9);
		station.localization_modules[3].text_target = new[] { Scene.Text("t0"), Scene.Text("t1") };
		station.localization_modules[4].text_target = new[] { Scene.Text("t2"), Scene.Text("t3") };
		foreach (var o in new Component[] { station, pointer, parking }) o.gameObject.SetActive(true);

		car = Scene.Obj("car");
		car.tag = "Vehicle";
		car.transform.position = new Vector3(0, 1, 40);
		Scene.Box(car, 1, true);
		car.AddComponent<CarComponents>().fuel_data = new Fuel { fuel_pp_key = "fuel_car", fuel_max_value = 50 };
		controller = car.AddComponent<RCCCarControllerV2>();
		controller.allWheelColliders = Enumerable.Range(0, 4).Select(i => Scene.Obj("wheel" + i, car.transform).AddComponent<WheelCollider>()).ToArray();
		// i % 2 - 0.5 and i / 2 - 0.5 put the four wheels at x and z of ±0.5, the corners of a 1
		// by 1 square around the car.
		for (int i = 0; i < 4; i++) controller.allWheelColliders[i].transform.localPosition = new Vector3(i % 2 - 0.5f, 0, i / 2 - 0.5f);
		Host.Frame(0.1f);
		Scene.Walk(game.player, car.transform.position);
	}

	[Fact]
	public void Parking_at_the_pump_then_filling_up()
	{
		// Entering the pump trigger swaps the pointer for the parking place. At z 2.6 the wheel
		// rows sit at 2.1 and 3.1, and only the 2.1 row lies within the 6 wide place at the
		// origin, which matches hit_count 2.
		Scene.Walk(car, new Vector3(0, 1, 2.6f));
		Assert.True(station.parking_places[0].activeSelf);
		Assert.False(station.pointers[0].gameObject.activeSelf);
		var parking = station.scr_parking_manager;
		Assert.EndsWith(" %", parking.text_hold.text);
		Assert.Equal(2, parking.hit_count);
		Scene.Walk(car, new Vector3(0, 1, 0));
		Assert.Equal(4, parking.hit_count);
		Assert.Equal("Hold", parking.text_hold.text);
		// Holding all four wheels on the place for 3.2 seconds completes parking, stops the car
		// and its engine, hides the player controls and opens the fuel panel.
		Scene.Run(3.2f);
		Assert.Equal("Completed", parking.text_hold.text);
		Assert.False(controller.canControl);
		Assert.False(controller.engineRunning);
		Assert.True(game.gameUI.isHide_Controls);
		Assert.True(station.ui_panel.gameObject.activeSelf);
		Assert.Equal("60", station.text_cost[0].text);
		Assert.Equal("30", station.text_cost[1].text);
		Assert.Equal("text_3 30 text_1", station.localization_modules[3].text_target[0].text);
		Assert.Equal(30f, station.sliders[0].maxValue);
		// 10 litres at 2 per litre show "20$".
		station.sliders[0].value = 10;
		station.Calculate_cost_slider(0);
		Assert.Equal("20$", station.text_cost[2].text);

		// Option 0 fills the tank: the saved level and the dashboard's fuel_current become 1, the
		// car is released, and a tank-full panel replaces the purchase content.
		station.Button_event(0);
		Assert.Equal(140, Game.money);
		Assert.Equal(1f, PlayerPrefs.GetFloat("fuel_car"));
		Assert.Equal(1f, RCCDashboardInputs.fuel_current);
		Assert.False(station.ui_panel.gameObject.activeSelf);
		Assert.True(controller.canControl);
		Assert.False(game.gameUI.isHide_Controls);
		Assert.True(station.pointers[0].gameObject.activeSelf);
		station.Calculate_costs();
		Assert.True(station.text_tank_full.gameObject.activeSelf);
		Assert.False(station.panel_content.activeSelf);
	}

	[Fact]
	public void Driving_away_gives_the_pump_back_and_money_is_checked()
	{
		Scene.Walk(car, new Vector3(0, 1, 0));
		Scene.Walk(car, new Vector3(0, 1, 30));
		Assert.True(station.pointers[0].gameObject.activeSelf);
		Assert.False(station.parking_places[0].activeSelf);
		Assert.False(station.scr_parking_manager.panel_parking.activeSelf);
		// Option -1 opens the big map.
		station.Button_event(-1);
		Assert.True(game.gameUI.panels.bigMap.activeSelf);

		PlayerPrefs.SetInt("player_money", 40);
		station.Transform_UI(true);
		// With 40 money, option 1 spends 30: 15 litres at 2 each, 0.3 of the tank, taking 0.4 to
		// 0.7.
		station.Button_event(1);
		Assert.Equal(10, Game.money);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("fuel_car"), 3);
		station.Transform_UI(true);
		// A full tank now needs 15 litres for 30, more than the 10 left, so the money stays and
		// the text of localization module 0 is shown.
		station.Button_event(0);
		Assert.Equal(10, Game.money);
		Assert.Equal("text_0", game.ui.text_player_money_add.text);
	}
}
