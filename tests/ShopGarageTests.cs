/*
 * Builds the house furniture shop, the car shop and the garage in code, then checks purchases,
 * deliveries and vehicle spawning through PlayerPrefs, Game.money and the shared Game's UI.
 * Prefabs are registered with Host under the paths the components load them from. Vehicle adds
 * cars' material and fuel data, or a bike component. Garage builds a garage whose start-up spawns
 * the owned vehicles, either at its own points or at a gta_start point, and the last two tests
 * check each case.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopGarageTests
{
	Game game = new Game();

	/// <summary>
	/// Registers the vehicle under "Prefabs/Vehicles/Player_cars/" plus its name, so spawning by
	/// name finds this object.
	/// </summary>
	static GameObject Vehicle(string name, bool car)
	{
		var v = Scene.Obj(name);
		Host.Register("Prefabs/Vehicles/Player_cars/" + name, v);
		if (car) { var c = v.AddComponent<CarComponents>(); c.material_car = new Material { name = name }; c.fuel_data = new Fuel { fuel_pp_key = "fuel_" + name }; }
		else v.AddComponent<BikeComponents>();
		return v;
	}

	[Fact]
	public void House_shop_lists_sells_and_delivers_a_product()
	{
		var shop = game.cam.AddComponent<shop>();
		var item = Scene.Obj("product", null, true);
		// Registered as "Prefabs/shop_product"; the shop makes one copy of it for each listed
		// product.
		Host.Register("Prefabs/shop_product", item);
		var p = item.AddComponent<product>();
		p.text_name = Scene.Text("name", item.transform);
		p.text_price = Scene.Text("price", item.transform);
		p.sptite_icon = Scene.Add<Image>("icon", item.transform);
		shop.prefab_shop_product = item;
		shop.panel_shop = Scene.Obj("panel_shop", null, true);
		var grid = Scene.Obj("grid", Scene.Obj("view", shop.panel_shop.transform, true).transform, true).AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(100, 50);
		grid.spacing = new Vector2(0, 10);
		shop.panel_shop.SetActive(false);
		shop.button_use_shop = Scene.Obj("use");
		shop.text_name_obj_enter = Scene.Text("house_name");
		var h = Scene.Inactive<house>("Villa");
		Scene.Box(h.gameObject, 2, true);
		h.id_object = 1;
		h.hangar = Scene.Obj("hangar").transform;
		h.hangar.position = new Vector3(0, 0, 40);
		h.hangar.gameObject.SetActive(false);
		h.Enter_Circle = Scene.Obj("circle").transform;
		h.car_delivery = Scene.Obj("truck").transform;
		h.point_spawn_box = Scene.Obj("box_spawn").transform;
		h.point_spawn_box.position = new Vector3(0, 5, 40);
		// Prices are 100, 200 and 300. Product 2 sits at (3,0,0), where the delivery circle will
		// later be moved.
		h.product = Enumerable.Range(0, 3).Select(i => new product_info { name_product = "sofa" + i, price_proguct = 100 * (i + 1), icon_product = new Sprite(), house_product = Scene.Obj("sofa" + i) }).ToArray();
		h.product[2].house_product.transform.position = new Vector3(3, 0, 0);
		PlayerPrefs.SetInt("Villa_0", 1);
		h.gameObject.SetActive(true);
		game.player.transform.position = new Vector3(20, 0, 0);
		Host.Frame(0.1f);
		Assert.True(h.product[0].house_product.activeSelf);
		Assert.False(h.product[2].house_product.activeSelf);

		// Walking into the house's trigger box, which has size 2 around the origin, shows the use
		// button.
		Scene.Walk(game.player, Vector3.zero);
		Host.Frame(0.1f);
		Assert.True(shop.button_use_shop.activeSelf);
		// Opening the shop lists only the two unowned products, sofa1 and sofa2, so child 1 is
		// sofa2 at "$ 300".
		shop.button_shop(0);
		Scene.Run(0.2f);
		Assert.Equal("Villa", shop.text_name_obj_enter.text);
		Assert.Equal(2, grid.transform.childCount);
		Assert.Equal(110f, grid.GetComponent<RectTransform>().sizeDelta.y);
		var listed = grid.transform.GetChild(1).GetComponent<product>();
		Assert.Equal("sofa2", listed.text_name.text);
		Assert.Equal("$ 300", listed.text_price.text);
		// 250 is short of 300, so the purchase is refused and the money is unchanged.
		PlayerPrefs.SetInt("player_money", 250);
		listed.buy();
		Assert.Equal(250, Game.money);
		// 400 - 300 leaves 100 and sets Villa_2. The shop closes, the delivery truck appears, the
		// camera goes to the box spawn point and the circle moves to the sofa's spot.
		PlayerPrefs.SetInt("player_money", 400);
		listed.buy();
		Assert.Equal(100, Game.money);
		Assert.Equal(1, PlayerPrefs.GetInt("Villa_2"));
		Assert.True(h.car_delivery.gameObject.activeSelf);
		Assert.False(shop.panel_shop.activeSelf);
		Assert.Equal(h.point_spawn_box.position, game.cam.transform.position);
		Assert.Equal(new Vector3(3, 0, 0), h.Enter_Circle.position);
		// After 3.6 seconds the hangar box appears and the emptied grid has no children.
		Scene.Run(3.6f);
		Assert.True(h.hangar.gameObject.activeSelf);
		Assert.Equal(0, grid.transform.childCount);
		// Carrying the hangar box onto the circle delivers it: the sofa shows, the hand animation
		// plays, the circle hides and the hangar returns to (0,0,40).
		Scene.Walk(h.hangar.gameObject, h.Enter_Circle.position);
		Host.Frame(0.1f);
		Assert.True(h.product[2].house_product.activeSelf);
		Assert.True(game.ik.anim.GetCurrentAnimatorStateInfo(0).IsName("Empty_right_hand"));
		Assert.False(h.Enter_Circle.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0, 40), h.hangar.position);
		Scene.Run(3.5f);
		Assert.True(game.playerCamera.enabled);
		Assert.False(h.car_delivery.gameObject.activeSelf);
		// Leaving the trigger hides the use button again.
		Scene.Walk(game.player, new Vector3(20, 0, 0));
		Host.Frame(0.1f);
		Assert.False(shop.button_use_shop.activeSelf);
	}

	[Fact]
	public void Car_shop_shows_the_cars_and_sells_them()
	{
		game.ui.materials_day_time = new[] { new Material() };
		// Slot 0 holds the current bike, which buying bike_6 later replaces.
		game.ui.player_vehicles[0] = Scene.Obj("old_scooter");
		var room = Scene.Obj("car_shop");
		// The room prefab is instantiated on entry as "car_shop(Clone)" at height 1000.
		Host.Register("Prefabs/Rooms/car_shop", room);
		var sc = room.AddComponent<shop_car>();
		// Seven display slots, where slot 6 is bike_6 with price 500 and slot 1 is car_1 with
		// price 150.
		sc.car = Enumerable.Range(0, 7).Select(i => Scene.Obj(i == 6 ? "bike_6" : "car_" + i, room.transform)).ToArray();
		sc.price_car = new[] { 100, 150, 200, 250, 300, 350, 500 };
		Scene.Obj("Camera_shop", room.transform).AddComponent<Camera>().enabled = false;
		// Only the two vehicles this test buys get prefabs.
		Vehicle("car_1", true);
		Vehicle("bike_6", false);
		var warp = Scene.Inactive<warp_car_shop>("car_shop_entrance");
		Scene.Box(warp.gameObject, 2, true);
		warp.main_camera = game.cam.GetComponent<Camera>();
		warp.button_buy = Scene.Add<Button>("buy").gameObject;
		warp.button_car_left = Scene.Add<Button>("left").gameObject;
		warp.button_car_right = Scene.Add<Button>("right").gameObject;
		warp.canvas_car_shop = Scene.Obj("canvas_car_shop");
		warp.point_newCar = Scene.Obj("new_car").transform;
		warp.point_newCar.position = new Vector3(5, 0, 5);
		// The new-bike point and the old-vehicle point are one transform.
		warp.point_newBike = warp.point_old_vehicle = Scene.Obj("old").transform;
		warp.text_price_car = Scene.Text("price");
		warp.localization_modules = new[] { Scene.Module("x"), Scene.Module("buy"), Scene.Module("owned") };
		warp.gameObject.SetActive(true);
		game.player.transform.position = new Vector3(20, 0, 0);
		Host.Frame(0.1f);

		// Entering the trigger spawns the shop, turns on its camera, hides the controls and blacks
		// out the minimap.
		Scene.Walk(game.player, Vector3.zero);
		var shop = GameObject.Find("car_shop(Clone)");
		Assert.Equal(1000f, shop.transform.position.y);
		Assert.True(shop.transform.Find("Camera_shop").GetComponent<Camera>().enabled);
		Assert.True(game.gameUI.isHide_Controls);
		Assert.True(game.gameUI.mapUI.mini_map_black.gameObject.activeSelf);
		Host.Frame(0.1f);
		// On slot 0 the left button is hidden and the price reads "buy $100".
		Assert.False(warp.button_car_left.activeSelf);
		Assert.Equal("buy $100", warp.text_price_car.text);
		// Stepping right shows car 1, hides car 0 and brings back the left button.
		warp.button_car_right.GetComponent<Button>().onClick.Invoke();
		Host.Frame(0.1f);
		Assert.True(warp.button_car_left.activeSelf);
		Assert.True(shop.transform.GetChild(1).gameObject.activeSelf);
		Assert.False(shop.transform.GetChild(0).gameObject.activeSelf);
		// Buying car 1 sets its owned and selected keys, the aim string and a full fuel value of
		// 1. It also places the car at the new-car point and copies its material.
		warp.button_buy.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(50, Game.money);
		Assert.Equal(1, PlayerPrefs.GetInt("buy_car_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("select_car"));
		Assert.Equal("0401", PlayerPrefs.GetString("id_complete_aim"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("fuel_car_1"));
		Assert.Equal(new Vector3(5, 0, 5), game.ui.player_vehicles[1].transform.position);
		Assert.Equal("car_1", game.ui.materials_day_time[0].name);
		Host.Frame(0.1f);
		Assert.Equal("owned", warp.text_price_car.text);
		// Enough right presses to reach the last slot, bike_6, where the right button hides.
		for (int i = 0; i < 6; i++) warp.button_car_right.GetComponent<Button>().onClick.Invoke();
		Host.Frame(0.1f);
		Assert.False(warp.button_car_right.activeSelf);
		// 50 cannot pay 500, so the money stays put and the money-add text shows the module text.
		warp.button_buy.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(50, Game.money);
		Assert.Equal("text_0", game.ui.text_player_money_add.text);
		// With 600 money, shop_car's own select and buy calls buy the bike: it is marked bought,
		// selected as 6 and spawned into slot 0.
		PlayerPrefs.SetInt("player_money", 600);
		Host.Frame(0.1f);
		sc = shop.GetComponent<shop_car>();
		sc.select_car(1);
		Host.Frame(0.1f);
		sc.select_car(0);
		Host.Frame(0.1f);
		sc.buy_car();
		Assert.Equal(1, PlayerPrefs.GetInt("buy_bike"));
		Assert.Equal(6, PlayerPrefs.GetInt("select_bike"));
		Assert.Equal("bike_6(Clone)", game.ui.player_vehicles[0].name);

		// Exiting destroys the shop clone, which Unity's null check reports as false, restores the
		// controls and hides the shop canvas.
		warp.exit_car_shop();
		Host.Frame(0.1f);
		Assert.False(shop);
		Assert.False(game.gameUI.isHide_Controls);
		Assert.False(warp.canvas_car_shop.activeSelf);
	}

	garage Garage()
	{
		game.ui.materials_day_time = new[] { new Material() };
		var start = game.cam.AddComponent<gta_start>();
		// All three start-point lists share one point at (50,0,0).
		start.start_points = start.start_points_car = start.start_points_scooter = new[] { Scene.Obj("start").transform };
		start.start_points[0].position = new Vector3(50, 0, 0);
		var g = Scene.Inactive<garage>("garage");
		Scene.Box(g.gameObject, 2, true);
		g.button_next_car = Scene.Obj("next_car");
		g.button_next_bike = Scene.Obj("next_bike");
		g.point_spawn_cars = Scene.Obj("spawn");
		g.point_spawn_cars.transform.position = new Vector3(5, 0, 0);
		g.point_spawn_cars2 = Scene.Obj("spawn2");
		g.point_spawn_cars2.transform.position = new Vector3(-5, 0, 0);
		g.collider_stop = Scene.Obj("stop");
		g.Enter_Circle = Scene.Obj("circle");
		// Thirteen names, where index 6 is bike_6 and index 12 is scooter_12.
		g.name_all_cars = Enumerable.Range(0, 13).Select(i => i == 6 ? "bike_6" : i == 12 ? "scooter_12" : "car_" + i).ToArray();
		g.name_all_bikes = new[] { "bike_6", "scooter_12" };
		g.anim_garage = g.gameObject.AddComponent<Animator>();
		Vehicle("car_0", true); Vehicle("car_1", true); Vehicle("scooter_12", false); Vehicle("bike_6", false);
		// The owned set is car_0, car_1 and the scooter through its key buy_car_12.
		PlayerPrefs.SetInt("buy_car", 1);
		PlayerPrefs.SetInt("buy_car_0", 1);
		PlayerPrefs.SetInt("buy_car_1", 1);
		PlayerPrefs.SetInt("buy_car_12", 1);
		g.gameObject.SetActive(true);
		// The player starts outside the garage trigger.
		game.player.transform.position = new Vector3(30, 0, 0);
		Host.Frame(0.1f);
		return g;
	}

	[Fact]
	public void Garage_takes_the_owned_cars_out_one_after_another()
	{
		// With b_house set, start-up spawns the selected car at the garage's spawn point and picks
		// the scooter as the bike.
		PlayerPrefs.SetInt("b_house", 1);
		var g = Garage();
		Assert.Equal(12, PlayerPrefs.GetInt("select_bike"));
		Assert.Equal("car_0(Clone)", game.ui.player_vehicles[1].name);
		Assert.Equal(new Vector3(5, 0, 0), game.ui.player_vehicles[1].transform.position);
		Assert.Equal("scooter_12(Clone)", game.ui.player_vehicles[0].name);
		Assert.Equal("car_0", game.ui.materials_day_time[0].name);

		// Entering opens the door and offers the next-car button while the circle hides.
		Scene.Walk(game.player, Vector3.zero);
		Host.Frame(0.1f);
		Assert.True(g.anim_garage.GetCurrentAnimatorStateInfo(0).IsName("open_door"));
		Assert.True(g.button_next_car.activeSelf);
		Assert.False(g.Enter_Circle.activeSelf);
		// Choosing the next car locks driving, hides the controls, closes the door and selects car
		// 1, the next owned car after car 0.
		g.select_car();
		Assert.False(game.player.GetComponent<DriveVehicle>().isCanDrive);
		Assert.True(game.gameUI.isHide_Controls);
		Host.Frame(0.1f);
		Assert.True(g.anim_garage.GetCurrentAnimatorStateInfo(0).IsName("close_door"));
		Assert.Equal(1, PlayerPrefs.GetInt("select_car"));
		// After 3.6 seconds car_1 exists in place of car_0, the door reopens, driving is allowed
		// and the controls return.
		Scene.Run(3.6f);
		Assert.Equal("car_1(Clone)", game.ui.player_vehicles[1].name);
		Assert.True(g.anim_garage.GetCurrentAnimatorStateInfo(0).IsName("open_door"));
		Assert.True(game.player.GetComponent<DriveVehicle>().isCanDrive);
		Assert.False(game.gameUI.isHide_Controls);
		Assert.Single(Enumerable.Range(0, 2), i => GameObject.Find("car_" + i + "(Clone)"));

		// Leaving closes the door and turns on the stop collider.
		Scene.Walk(game.player, new Vector3(30, 0, 0));
		Assert.True(g.anim_garage.GetCurrentAnimatorStateInfo(0).IsName("close_door"));
		Assert.True(g.collider_stop.activeSelf);

		// A car tagged Vehicle with its own trigger box, driven into the garage, reopens the door.
		var car = game.ui.player_vehicles[1];
		car.tag = "Vehicle";
		Scene.Box(car, 1, true);
		Scene.Walk(car, game.player.transform.position);
		Scene.Walk(car, Vector3.zero);
		Scene.Run(0.3f);
		Assert.True(g.anim_garage.GetCurrentAnimatorStateInfo(0).IsName("open_door"));
	}

	[Fact]
	public void Without_a_house_the_vehicles_start_at_a_start_point()
	{
		// Without b_house both vehicles go to start point 0 at (50,0,0).
		Garage();
		Assert.Equal(new Vector3(50, 0, 0), game.ui.player_vehicles[1].transform.position);
		Assert.Equal(new Vector3(50, 0, 0), game.ui.player_vehicles[0].transform.position);
		Assert.Equal(0, game.cam.GetComponent<gta_start>().id_start);
	}
}
