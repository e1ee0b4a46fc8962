/*
 * Trigger and stock tests that share a Game built anew for each test. A pointer is woken with its
 * fields already set. The player or a car is then teleported into its trigger, and the test checks
 * which message reached the taker. Further tests cover a competition loader, the hands going down
 * on disable, clothes, room sources, the pickup stock and a trailer hitch worked with the T key.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PointerStockTests
{
	/// <summary>
	/// xUnit makes a new class instance for each test, so every test gets a fresh Game with 200
	/// money and a reset host.
	/// </summary>
	Game game = new Game();

	Pointer Pointer(string name_taker, GameObject taker)
	{
		// Built inactive so that the reaction tags, the taker and the rename list are in place
		// before it wakes.
		var p = Scene.Inactive<Pointer>("pointer");
		Scene.Box(p.gameObject, 2, true);
		p.reaction_tags = new[] { "Player", "Vehicle" };
		p.name_taker = name_taker;
		p.object_taker = taker;
		p.obj_tag_renames = new GameObject[0];
		p.gameObject.SetActive(true);
		// The player starts at x = 10, outside the size-2 trigger at the origin, and a frame runs
		// there, so the first Walk to the origin is a fresh entry.
		game.player.transform.position = new Vector3(10, 0, 0);
		Host.Frame(0.1f);
		return p;
	}

	[Fact]
	public void A_pointer_sends_its_int_through_a_repeater_renames_the_tag_and_deactivates()
	{
		var repeater = Scene.Add<Message_repeater>("repeater");
		repeater.massage_taker = game.cam;
		repeater.name_taker = "add_Money";
		// The pointer calls SendMessage_Int on the repeater, which passes the value on to
		// add_Money on the camera; reaching 200 + 25 + 5 = 230 needs both the main and the
		// additional message to arrive.
		var p = Pointer("SendMessage_Int", repeater.gameObject);
		p.mode = types_message.m_int;
		p.int_message = 25;
		p.final_tag = "Finished";
		p.name_additional_taker = "SendMessage_Int";
		p.int_additional_message = 5;
		Scene.Walk(game.player, Vector3.zero);
		Assert.Equal(230, Game.money);
		// The entering player now carries final_tag, and without isDontDeactive the pointer turns
		// itself off.
		Assert.Equal("Finished", game.player.tag);
		Assert.False(p.gameObject.activeSelf);
	}

	[Fact]
	public void A_pointer_ignores_traffic_cars_unless_told_and_sends_the_root_object()
	{
		var npc = Scene.Add<IK_Manager_AI>("npc");
		npc.pick_Up_Point = Scene.Obj("hand", npc.transform).transform;
		var p = Pointer("Take_obj", npc.gameObject);
		p.mode = types_message.m_object;
		p.isSend_root_obj = true;
		p.isDontDeactive = true;
		// The car root is tagged TrafficCar, while its collider child is tagged Vehicle, which is
		// one of the reaction tags.
		var traffic = Scene.Obj("traffic_car");
		traffic.tag = "TrafficCar";
		var body = Scene.Obj("body", traffic.transform);
		body.tag = "Vehicle";
		Scene.Box(body, 1);
		Scene.Walk(traffic, Vector3.zero);
		// A Unity object converts to false when null, so this checks that nothing was handed over
		// while isEnter_Car is off.
		Assert.False(npc.t_obj);
		Scene.Walk(traffic, new Vector3(10, 0, 0));
		p.isEnter_Car = true;
		Scene.Walk(traffic, Vector3.zero);
		// With isSend_root_obj the NPC gets the car root, not the body collider that touched the
		// trigger; isDontDeactive keeps the pointer on.
		Assert.Same(traffic, npc.t_obj);
		Assert.True(p.gameObject.activeSelf);
	}

	[Fact]
	public void Enter_exit_pointer_sends_on_both_sides()
	{
		PlayerPrefs.SetFloat("amount_energy", 0.5f);
		var p = Scene.Inactive<Pointer_enter_exit>("pointer");
		Scene.Box(p.gameObject, 2, true);
		p.reaction_tags = new[] { "Player" };
		p.object_taker = game.objectives.gameObject;
		p.name_taker = "Add_energy";
		p.mode = types_message.m_float;
		p.float_message = 0.25f;
		p.gameObject.SetActive(true);
		game.player.transform.position = new Vector3(10, 0, 0);
		Host.Frame(0.1f);
		Scene.Walk(game.player, Vector3.zero);
		// Entering adds 0.25, so 0.5 becomes 0.75; leaving takes it off again.
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("amount_energy"));
		Scene.Walk(game.player, new Vector3(10, 0, 0));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("amount_energy"));

		var npc = Scene.Add<IK_Manager_AI>("npc");
		npc.pick_Up_Point = Scene.Obj("hand", npc.transform).transform;
		p.object_taker = npc.gameObject;
		p.name_taker = "Take_obj";
		p.mode = types_message.m_object;
		Scene.Walk(game.player, Vector3.zero);
		// In object mode, entering sends the player and leaving sends the pointer's own object.
		Assert.Same(game.player, npc.t_obj);
		Scene.Walk(game.player, new Vector3(10, 0, 0));
		Assert.Same(p.gameObject, npc.t_obj);
	}

	[Fact]
	public void Competition_loader_creates_the_start_and_the_competition()
	{
		var start = Scene.Obj("start");
		Host.Register("Prefabs/Competition_start", start);
		var contest = Scene.Obj("contest");
		Host.Register("Prefabs/Competition", contest);
		var place = Scene.Obj("place");
		var loader = Scene.Inactive<Competition_loader>("loader", place.transform);
		Scene.Box(loader.gameObject, 2, true);
		loader.reaction_tags = new[] { "Player" };
		loader.path_start_creation = "Prefabs/Competition_start";
		loader.path_competition = "Prefabs/Competition";
		loader.pos_creation = new Vector3(0, 5, 0);
		loader.gameObject.SetActive(true);
		game.player.transform.position = new Vector3(10, 0, 0);
		Host.Frame(0.1f);
		// The loader is child 0 of place; the start prefab is created beside it at start-up,
		// before any entry, and raised to y = 5 by pos_creation.
		Assert.Equal("start(Clone)", place.transform.GetChild(1).name);
		Assert.Equal(5f, place.transform.GetChild(1).position.y);
		Scene.Walk(game.player, Vector3.zero);
		// Entering adds the competition as the third child and turns the loader off.
		Assert.Equal("contest(Clone)", place.transform.GetChild(2).name);
		Assert.False(loader.gameObject.activeSelf);
	}

	[Fact]
	public void Hands_go_down_when_the_hands_up_object_is_disabled()
	{
		var hands_up = Scene.Add<OnDisabe_hands_up>("hands_up");
		hands_up.scr_GameUI = game.gameUI;
		game.gameUI.anim_pickup_hands.Play("Hand_up");
		// The hands start in Hand_up, so disabling the object must visibly switch them to
		// Hands_empty.
		hands_up.gameObject.SetActive(false);
		Assert.True(game.gameUI.anim_pickup_hands.GetCurrentAnimatorStateInfo(0).IsName("Hands_empty"));
	}

	[Fact]
	public void Clothes_show_when_owned_and_are_put_on()
	{
		var body = game.player.GetComponent<Player_body>();
		body.pants = new[] { Scene.Obj("pant0", game.player.transform), Scene.Obj("pant1", game.player.transform) };
		var owned = Scene.Inactive<Dress_item>("pant1_item");
		owned.pprefs_key = "pant1";
		owned.localization_module = Scene.Module("Day", Scene.Text("pant1_text"));
		var not_owned = Scene.Inactive<Dress_item>("pant2_item");
		not_owned.pprefs_key = "pant2";
		var manager = Scene.Add<Dress_manager>("dress_manager");
		// Set before the items wake: pant1 counts as owned, while pant2 has no key and hides
		// itself.
		PlayerPrefs.SetInt("pant1", 1);
		owned.gameObject.SetActive(true);
		not_owned.gameObject.SetActive(true);
		Host.Frame(0.1f);
		Assert.True(owned.gameObject.activeSelf);
		Assert.Equal("Day", owned.localization_module.text_target[0].text);
		Assert.False(not_owned.gameObject.activeSelf);
		// Slot 0 selects the pants here; item 1 is saved under id_body0, and only pants[1] stays
		// shown.
		manager.Change_dress(0, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("id_body0"));
		Assert.True(body.pants[1].activeSelf);
		Assert.False(body.pants[0].activeSelf);
	}

	[Fact]
	public void A_room_source_is_named_and_added_to_the_customizer()
	{
		var room = Scene.Inactive<Room_Sources>("bedroom");
		room.key_localization = "Day";
		room.text_name_room = Scene.Text("room_name");
		room.icon_room = Scene.Add<Image>("room_icon");
		room.sprite_room = new Sprite();
		room.gameObject.SetActive(true);
		Host.Frame(0.1f);
		Assert.Equal("Day", room.text_name_room.text);
		Assert.Same(room.sprite_room, room.icon_room.sprite);
		room.Button_event(1);
		Assert.Contains(room, Room_customizer.room_sources);
	}

	static GameObject Item(Type_pick_Obj type)
	{
		var item = Scene.Obj(type.ToString());
		item.AddComponent<Pick_up_object>().type = type;
		return item;
	}

	[Fact]
	public void Stolen_things_fill_the_stock_and_leave_it()
	{
		var stock = Scene.Inactive<Obj_stock>("stock");
		stock.type = Type_pick_Obj.Steal;
		stock.Stock_obj = new[] { Scene.Obj("slot0").transform, Scene.Obj("slot1").transform, Scene.Obj("slot2").transform };
		foreach (var s in stock.Stock_obj) s.gameObject.SetActive(false);
		stock.Count = 1;
		stock.text_count = Scene.Text("count");
		stock.collection = new[] { new Obj_stock.Obj_collection { type = Type_pick_Obj.Steal, obj = new Transform[3] } };
		stock.plant_place = Scene.Obj("plant_place");
		stock.gameObject.SetActive(true);
		Host.Frame(0.1f);
		Assert.True(stock.Stock_obj[0].gameObject.activeSelf);
		Assert.False(stock.Stock_obj[1].gameObject.activeSelf);
		var tv = Item(Type_pick_Obj.Steal);
		// Adding takes Count from 1 to 2: slot 1 shows, the item hides and moves under the stock,
		// and it is stored at index 1 of the first collection.
		stock.Add_Obj(tv);
		Assert.Equal(2, stock.Count);
		Assert.True(stock.Stock_obj[1].gameObject.activeSelf);
		Assert.False(tv.activeSelf);
		Assert.Same(stock.transform, tv.transform.parent);
		Assert.Same(tv.transform, stock.collection[0].obj[1]);
		// The label shows the count over the three slots, in white at 2 and in red once the two
		// removals bring it to 0.
		Assert.Equal("Stolen2/3", stock.text_count.text);
		Assert.Equal(Color.white, stock.text_count.color);
		stock.Remove_Obj();
		stock.Remove_Obj();
		Assert.False(stock.Stock_obj[0].gameObject.activeSelf);
		Assert.Equal("Stolen0/3", stock.text_count.text);
		Assert.Equal(Color.red, stock.text_count.color);
		// Enable_obj(2) shows the slots up to slot 1, and Clean_obj hides them again.
		stock.Enable_obj(2);
		Assert.True(stock.Stock_obj[1].gameObject.activeSelf);
		stock.Clean_obj();
		Assert.False(stock.Stock_obj[1].gameObject.activeSelf);
		stock.Enable_Disable_obj();
		Assert.True(stock.Stock_obj[2].gameObject.activeSelf);
		stock.Plant_place_active(false);
		Assert.False(stock.plant_place.activeSelf);
		// A Count beyond the three slots must still drop by one on removal without failing.
		stock.Count = 4;
		stock.Remove_Obj();
		Assert.Equal(3, stock.Count);
	}

	[Fact]
	public void A_generator_takes_only_canisters_and_a_collection_gives_its_last_item()
	{
		var generator = Scene.Add<Obj_stock>("generator");
		generator.type = Type_pick_Obj.Generator;
		var water = Item(Type_pick_Obj.Water);
		// The generator turns the water away, so it stays active where it was, and takes the
		// canister in.
		generator.Add_Obj(water);
		Assert.True(water.activeSelf);
		var canister = Item(Type_pick_Obj.Canister);
		generator.Add_Obj(canister);
		Assert.False(canister.activeSelf);
		Assert.Same(generator.transform, canister.transform.parent);

		var site = Scene.Obj("site");
		var mixer = Scene.Add<Obj_stock>("mixer", Scene.Obj("mixer_place", site.transform).transform);
		mixer.type = Type_pick_Obj.ConcreteMixer;
		var sand = Item(Type_pick_Obj.Garbage);
		mixer.Add_Obj(sand);
		Assert.False(sand.activeSelf);
		Assert.Same(mixer.transform, sand.transform.parent);

		var pile = Scene.Add<Obj_stock>("pile");
		pile.type = Type_pick_Obj.Cement_Sand_Stone_Canister_Wood;
		pile.collection = new[]
		{
			new Obj_stock.Obj_collection { type = Type_pick_Obj.Water, isPickable = false, count_obj = 1, obj = new[] { Scene.Obj("w").transform } },
			new Obj_stock.Obj_collection { type = Type_pick_Obj.Concrete, count_obj = 2, obj = new[] { Scene.Obj("c0").transform, Scene.Obj("c1").transform } },
		};
		pile.Count = 3;
		// Water is marked as not pickable, so the pile offers Concrete, its last collection.
		Assert.Equal(Type_pick_Obj.Concrete, pile.type_pick_up_collection());
		// Removal hides c1, the slot at count_obj - 1, and lowers count_obj from 2 to 1.
		pile.Remove_Obj();
		Assert.False(pile.collection[1].obj[1].gameObject.activeSelf);
		Assert.True(pile.collection[1].obj[0].gameObject.activeSelf);
		Assert.Equal(1, pile.collection[1].count_obj);
	}

	[Fact]
	public void A_trailer_connects_to_the_car_with_T()
	{
		var car = Scene.Obj("car");
		var car_body = car.AddComponent<Rigidbody>();
		var connector = Scene.Obj("Trailer_connector", car.transform);
		Scene.Box(connector, 1);
		var trailer_root = Scene.Obj("trailer_root");
		trailer_root.transform.position = new Vector3(0, 0, 20);
		// The trailer stands 20 units down z on its support collider, and the wheel collider stays
		// off until the trailer is coupled.
		var support = Scene.Box(Scene.Obj("support", trailer_root.transform), 0.2f);
		var wheel = Scene.Obj("wheel", trailer_root.transform).AddComponent<WheelCollider>();
		var trailer = Scene.Inactive<Trailer>("hitch", trailer_root.transform);
		Scene.Box(trailer.gameObject, 1, true);
		trailer.support = new Collider[] { support };
		trailer.wheelColliders = new[] { wheel };
		trailer.gameObject.SetActive(true);
		Host.Frame(0.1f);
		Assert.False(wheel.enabled);
		Scene.Walk(car, trailer.transform.position);
		// T couples while the connector is inside the trigger: the hinge goes on the trailer root
		// with the car's Rigidbody, a damper of 100 and a 60 limit.
		Host.Press(KeyCode.T);
		Host.Frame(0.1f);
		var joint = trailer_root.GetComponent<HingeJoint>();
		Assert.Same(car_body, joint.connectedBody);
		Assert.Equal(100f, joint.spring.damper);
		Assert.Equal(60f, joint.limits.max);
		Assert.False(support.enabled);
		Assert.True(wheel.enabled);
		Host.Press(KeyCode.T);
		// The second press uncouples; 0.2 s is two frames, after which the joint is gone and the
		// support is back.
		Scene.Run(0.2f);
		Assert.Null(trailer_root.GetComponent<HingeJoint>());
		Assert.True(support.enabled);
		// At z = 5 the car is 15 units from the hitch and out of the trigger, so T does nothing.
		Scene.Walk(car, new Vector3(0, 0, 5));
		Host.Press(KeyCode.T);
		Host.Frame(0.1f);
		Assert.Null(trailer_root.GetComponent<HingeJoint>());
	}
}
