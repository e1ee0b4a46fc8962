// The host's part for the tests: builds the smallest scenes the jobs need, as Unity's inspector would.
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Helpers that create GameObjects and components through Host, set up the way the inspector would;
/// tests combine them with Host.Frame to wake and run scripts.
/// </summary>
static class Scene
{
	public static void Reset()
	{
		// The host is cleared first, and the language is then set to English so that localized
		// asserts start from English text.
		Host.Reset();
		SmartLocalization.LanguageManager.Instance.ChangeLanguage("English");
	}

	public static GameObject Obj(string name, Transform parent = null, bool ui = false)
	{
		// A ui object gets a RectTransform, as UI children need; any other object gets a plain
		// Transform.
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	/// <summary>
	/// Graphic types such as Text and Image go on a RectTransform object; Button, Slider and
	/// Animator don't derive from Graphic, so they get a plain one.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component =>
		Obj(name, parent, typeof(Graphic).IsAssignableFrom(typeof(T))).AddComponent<T>();

	public static Text Text(string name, Transform parent = null) => Add<Text>(name, parent);

	/// <summary>A script on an inactive object: its fields are set before SetActive(true) wakes it.</summary>
	public static T Inactive<T>(string name, Transform parent = null) where T : Component
	{
		// Always a UI object, so every script built this way sits on a RectTransform.
		var go = Obj(name, parent, true);
		// The object is deactivated before AddComponent, so Unity holds back Awake until the
		// object is activated.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	public static Image[] Images(string name, int count)
	{
		var images = new Image[count];
		// Names run from name0 to name(count - 1), with each Image on its own UI object.
		for (int i = 0; i < count; i++) images[i] = Add<Image>(name + i);
		return images;
	}

	/// <summary>A person of the town: an Animator with the NPC's hands.</summary>
	public static Animator Npc(string name, Transform parent = null)
	{
		var npc = Obj(name, parent);
		// The hand child is where IK_Manager_AI holds things; tests read t_obj to see what it
		// took.
		npc.AddComponent<IK_Manager_AI>().pick_Up_Point = Obj("hand", npc.transform).transform;
		return npc.AddComponent<Animator>();
	}

	/// <summary>A room entrance with its enter circle.</summary>
	public static Warp_Room Warp(string name, Transform parent = null)
	{
		var warp = Inactive<Warp_Room>(name, parent);
		// Enter_Circle becomes the first child; the hotel sleep test reads it as GetChild(0) and
		// expects its MeshRenderer to be on again.
		Obj("Enter_Circle", warp.transform).AddComponent<MeshRenderer>();
		// Activated only after the child exists.
		warp.gameObject.SetActive(true);
		return warp;
	}

	public static Radar_target Radar(string name, int map_status = 0)
	{
		var r = Add<Radar_target>(name);
		// Radar_target's radar_source gets its icon and sprite, and map_status defaults to 0.
		r.radar_source.radar_icon = Add<Image>(name + "_icon");
		r.radar_source.sprite = new Sprite();
		r.map_status = map_status;
		return r;
	}

	/// <summary>A UI element inside a panel inside a panel (scripts reach transform.parent.parent).</summary>
	public static T Nested<T>(string name, Transform parent = null) where T : Component =>
		Add<T>(name, Obj(name + "_panel", Obj(name + "_holder", parent, true).transform, true).transform);

	public static Collider Box(GameObject go, float size, bool trigger = false)
	{
		// A cube collider with sides of length size; trigger turns it into a trigger zone instead
		// of a solid box.
		var c = go.AddComponent<Collider>();
		c.size = new Vector3(size, size, size);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// With no targets, params gives an empty array, so the module has a key but no texts to fill.
	/// </summary>
	public static Localization_module Module(string key, params Text[] targets) =>
		new Localization_module { key_localization = key, text_target = targets };

	public static Localization_module[] Modules(int count)
	{
		var modules = new Localization_module[count];
		// Keys run text_0, text_1 and so on, one per index.
		for (int i = 0; i < count; i++) modules[i] = Module("text_" + i);
		return modules;
	}

	public static void Run(float seconds, float dt = 0.1f)
	{
		// The 1e-4 margin keeps float drift from adding a frame when the sum of steps lands just
		// under seconds; Run(0.8f) runs eight frames of 0.1, and Run(421, 1) runs 421 frames of
		// one second.
		for (float t = 0; t < seconds - 1e-4f; t += dt) Host.Frame(dt);
	}

	public static void Walk(GameObject who, Vector3 to)
	{
		// Teleports the object and then runs one 0.1 s frame; tests use it to enter and leave
		// triggers.
		who.transform.position = to;
		Host.Frame(0.1f);
	}
}

/// <summary>The game scene: the main camera with its scripts, the HUD and the player.</summary>
class Game
{
	/// <summary>
	/// cam carries the HUD, the game UI and the camera scripts; player carries movement, IK and
	/// clothing.
	/// </summary>
	public GameObject cam, player, canvas;
	public UI_element ui;
	public GameUI gameUI;
	public PlayerCamera playerCamera;
	public VehicleCamera vehicleCamera;
	public Objectives_manager objectives;

	public Game()
	{
		// Each Game starts from a reset host, in English.
		Scene.Reset();
		// Level 1 is loaded first; the options loader test calls this the game scene.
		Application.LoadLevel(1);
		// Money asserts count from this 200, for example 200 - 25 = 175 after a meal.
		PlayerPrefs.SetInt("player_money", 200);
		canvas = Scene.Obj("Canvas", null, true);
		player = Scene.Obj("Player");
		player.tag = "Player";
		Scene.Box(player, 1);
		player.AddComponent<Rigidbody>();
		var ik = player.AddComponent<IK_Manager>();
		ik.anim = player.AddComponent<Animator>();
		ik.pick_Up_Point = Scene.Obj("pick_Up_Point", player.transform).transform;
		var body = player.AddComponent<Player_body>();
		// All three clothing slots share one empty array; a test puts in its own pants.
		body.pants = body.shirts = body.headers = new GameObject[0];
		player.AddComponent<ThirdPersonUserControl>();
		player.AddComponent<DriveVehicle>();

		cam = Scene.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		ui = cam.AddComponent<UI_element>();
		gameUI = cam.AddComponent<GameUI>();
		playerCamera = cam.AddComponent<PlayerCamera>();
		vehicleCamera = cam.AddComponent<VehicleCamera>();
		// Only the player camera starts enabled.
		vehicleCamera.enabled = false;
		cam.AddComponent<GameControl>();
		gameUI.scr_RCCDashboardInputs = cam.AddComponent<RCCDashboardInputs>();

		var hud = Scene.Obj("HUD", canvas.transform, true).transform;
		ui.speed_time = 1;
		ui.player = player;
		ui.player_vehicles = new GameObject[2];
		ui.dir_Light = Scene.Obj("Light").AddComponent<Light>();
		ui.sky_day = new Material { name = "day" };
		ui.sky_night = new Material { name = "night" };
		ui.color_day = Color.white;
		ui.color_night = new Color(0, 0, 0.2f, 1);
		ui.color_add_money = Color.green;
		ui.color_remove_money = Color.red;
		ui.text_player_money = Scene.Text("money", hud);
		ui.text_player_money_add = Scene.Text("money_add", hud);
		ui.anim_player_money_add = ui.text_player_money_add.gameObject.AddComponent<Animator>();
		// The add-money animator starts in its hidden state.
		ui.anim_player_money_add.Play("add_money_hide");
		ui.text_time_world = Scene.Text("time", hud);
		ui.text_message = Scene.Text("message", Scene.Obj("message_panel", hud, true).transform);
		ui.text_message.transform.parent.gameObject.AddComponent<Animator>();
		ui.text_talking = Scene.Text("talking", Scene.Obj("talking_panel", hud, true).transform);
		ui.anim_image_warp = Scene.Add<Image>("warp", hud).gameObject.AddComponent<Animator>();
		ui.audioSorce_money = cam.AddComponent<AudioSource>();
		ui.audio_clip_money = new[] { new AudioClip { name = "add" }, new AudioClip { name = "remove" }, new AudioClip { name = "no_money" } };
		ui.sprites_congratulation = new[] { new Sprite() };
		ui.button_congratulation_ok = Scene.Add<Button>("cong_ok", hud);
		ui.warps = new Radar_target[0];
		// Entry 0 is -1, which shows every layer, and entry 1 is 1, which shows layer 0 only;
		// tests compare Camera.main.cullingMask with these values.
		ui.layer_masks = new LayerMask[] { -1, 1 };
		ui.materials_day_time = new Material[0];
		// Six modules, keyed text_0 to text_5.
		ui.localization_modules = Scene.Modules(6);
		ui.localization_modules_billing = new Localization_module[0];
		var d = ui.driving_licence_sources = new UI_element.Driving_licence_sources();
		d.my_licences = new[] { Scene.Text("my_licence_0", hud), Scene.Text("my_licence_1", hud) };
		d.cong_licences = new[] { Scene.Text("cong_licence_0", hud), Scene.Text("cong_licence_1", hud) };
		d.anim_driving_licence_cong = Scene.Nested<Animator>("licence_cong", hud);
		// The holder of the licence congratulation, two levels above its animator, starts hidden.
		d.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive(false);
		d.text_cong_des = Scene.Text("cong_des", hud);
		d.text_money = Scene.Text("cong_money", hud);
		d.image_cong_money = Scene.Add<Image>("cong_money_image", hud);
		d.image_cong_work = Scene.Add<Image>("cong_work", hud);
		d.image_plus = Scene.Add<Image>("cong_plus", hud);
		d.image_arrow = Scene.Add<Image>("cong_arrow", hud);
		d.image_licence = Scene.Add<Image>("cong_licence", hud);
		d.image_buy_building = Scene.Add<Image>("cong_building", hud);
		d.image_dream = Scene.Add<Image>("cong_dream", hud);

		gameUI.mapUI = new GameUI.Map_UI { mini_map_black = Scene.Add<Image>("mini_map_black", hud), button_show_map = Scene.Add<Button>("button_show_map", hud) };
		var p = gameUI.panels = new GameUI.Panels
		{
			phone_calls = Scene.Obj("phone_calls", hud, true),
			miniMap = Scene.Obj("miniMap", hud, true),
			bigMap = Scene.Obj("bigMap", hud, true),
			playerControl = Scene.Obj("playerControl", hud, true),
		};
		// The phone calls and the big map start closed, while the mini map and the player controls
		// are open.
		p.phone_calls.SetActive(false);
		p.bigMap.SetActive(false);
		Scene.Obj("Joystick (Movement)", p.playerControl.transform, true);
		// The objectives manager sits under the mini map, and GameUI holds the same instance.
		objectives = gameUI.scr_Objectives_manager = Scene.Obj("objectives", p.miniMap.transform, true).AddComponent<Objectives_manager>();
		objectives.aim_sources = new[] { new Objectives_manager.Aim_source { image_aims = Scene.Add<Image>("aim_0", hud) }, new Objectives_manager.Aim_source { image_aims = Scene.Add<Image>("aim_1", hud) } };
		objectives.needs = new Objectives_manager.Needs { image_mood_glow = Scene.Add<Image>("mood_glow", hud) };
		objectives.needs.image_mood_glow.gameObject.AddComponent<Animator>();
		gameUI.localization_modules = Scene.Modules(11);
		gameUI.phone_work_info_elements = new[] { new GameUI.Phone_work_info_element { sprite_icon_work = new Sprite() } };
		gameUI.anim_pickup_hands = Scene.Obj("hands", hud, true).AddComponent<Animator>();
		gameUI.story_missions = new GameObject[0];
	}

	/// <summary>
	/// Read from the player each time it is accessed.
	/// </summary>
	public IK_Manager ik => player.GetComponent<IK_Manager>();
	/// <summary>
	/// Read from PlayerPrefs on every access, so a test that sets player_money directly sees the
	/// new value at once.
	/// </summary>
	public static int money => PlayerPrefs.GetInt("player_money");
}
