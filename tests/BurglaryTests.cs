/*
 * Tests the burglary flow by building scene objects through Scene, running frames through Host and
 * checking what the game scripts leave behind. The constructor gives Mission_stealing its noise
 * bar, action button and timer text before activating it, because its Awake copies these sources
 * into the static fields that the other scripts and these asserts read. The tests cover entering
 * and leaving a robbed house, the victim woken by noise, the lock, code and safe mini-games opened
 * from the action button, and the alarm timer that calls the police.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BurglaryTests
{
	Game game = new Game();
	Mission_stealing stealing;

	public BurglaryTests()
	{
		// The component starts inactive so that Awake runs only at the SetActive(true) below,
		// after every source has been assigned; Awake also resets isEnable_cops, which one test
		// may have left true.
		stealing = Scene.Inactive<Mission_stealing>("stealing");
		// The image sits two levels down because the noise test later asserts that its parent,
		// noise_panel, is hidden once the police are called.
		stealing.noise_line_source = Scene.Add<Image>("noise", Scene.Obj("noise_panel", Scene.Obj("noise_holder").transform).transform);
		stealing.anim_player_source = game.ik.anim;
		stealing.button_action_stealing_source = Scene.Add<Button>("action");
		stealing.text_message_source = Scene.Text("alarm_timer");
		// The timer text and its add_time child each carry an Animator; the alarm test reads a
		// text_add_time that shows the seconds gained or lost.
		stealing.text_message_source.gameObject.AddComponent<Animator>();
		var add = Scene.Text("add_time", Scene.Obj("add_holder", stealing.text_message_source.transform).transform);
		add.gameObject.AddComponent<Animator>();
		stealing.gameObject.SetActive(true);
		// The victim test expects this clip, by its name "police", on the house's AudioSource
		// after the call.
		Host.Register("Sounds/Humans/Voice/call_police", new AudioClip { name = "police" });
		// The player starts at z 30, clear of the boxes placed at z 0, 10 and 20, so no trigger
		// fires until a test walks it there.
		game.player.transform.position = new Vector3(0, 0, 30);
	}

	/// <summary>
	/// Builds a warp trigger of size 1 with an Enter_Circle child whose MeshRenderer the tests read
	/// as child 0; the caller sets fields before activating it.
	/// </summary>
	static Warp_Room_stealing Warp(string name, Transform parent)
	{
		var w = Scene.Inactive<Warp_Room_stealing>(name, parent);
		Scene.Box(w.gameObject, 1, true);
		Scene.Obj("Enter_Circle", w.transform).AddComponent<MeshRenderer>();
		return w;
	}

	[Fact]
	public void Entering_a_house_to_rob_and_coming_back()
	{
		var room = Scene.Obj("flat");
		Host.Register("Prefabs/Rooms_Stealing/flat", room);
		// The WarpPoint inside the registered room prefab becomes the warp the player lands on
		// once the room is spawned.
		Warp("WarpPoint", room.transform).gameObject.SetActive(true);
		var street = Warp("door", null);
		street.WarpName = "flat";
		street.id_warp = 3;
		street.isWarp = true;
		street.gameObject.SetActive(true);
		Host.Frame(0.1f);
		Scene.Walk(game.player, Vector3.zero);
		// Stepping onto the street door plays "Locate" at once; the room appears only after the
		// 0.4 seconds run below.
		Assert.True(game.ui.anim_image_warp.GetCurrentAnimatorStateInfo(0).IsName("Locate"));
		Scene.Run(0.4f);
		var inside = GameObject.Find("flat(Clone)").transform.Find("WarpPoint").GetComponent<Warp_Room_stealing>();
		// The spawned room sits at height 1000, and the player lands exactly on its WarpPoint,
		// which links back to the street door through Point2.
		Assert.Equal(1000f, inside.transform.position.y);
		Assert.Equal(inside.transform.position, game.player.transform.position);
		Assert.Same(street.transform, inside.Point2);
		Assert.False(inside.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
		Assert.True(game.gameUI.mapUI.mini_map_black.gameObject.activeSelf);
		Assert.Equal(3, Mission_stealing.id_cops);
		// The circle is hidden while the player stands on the warp it arrived at, and shown again
		// only after the player has moved 3 units away, so arriving cannot send the player
		// straight back.
		Scene.Walk(game.player, inside.transform.position + new Vector3(3, 0, 0));
		Assert.True(inside.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
		Scene.Walk(game.player, inside.transform.position);
		Scene.Run(0.4f);
		Assert.Equal(Vector3.zero, game.player.transform.position);
		Assert.False(game.gameUI.mapUI.mini_map_black.gameObject.activeSelf);
		// Destroy_room takes effect after a frame, when no "flat(Clone)" can be found.
		inside.Destroy_room();
		Host.Frame(0.1f);
		Assert.Null(GameObject.Find("flat(Clone)"));
	}

	/// <summary>
	/// Saves the thief level before activating the house. Level 0 is the tutorial house, with the
	/// victim inactive and no noise; level 1 keeps the victim home. The hiding point at (4, 0, 4)
	/// is where the victim is later found.
	/// </summary>
	Steal_noise Noise(int thief_level)
	{
		PlayerPrefs.SetInt("Thieflvl", thief_level);
		var noise = Scene.Inactive<Steal_noise>("house");
		noise.anim_victim = Scene.Npc("victim");
		noise.pos_victim = Scene.Obj("hiding").transform;
		noise.pos_victim.position = new Vector3(4, 0, 4);
		noise.triggers = new[] { Scene.Obj("near_bed") };
		noise.signalling = Scene.Obj("alarm");
		noise.gameObject.SetActive(true);
		Host.Frame(0.1f);
		return noise;
	}

	[Fact]
	public void Noise_wakes_the_victim_who_calls_the_police()
	{
		Random.Range(0, 4);
		// Both draws only advance the seeded generator, so the next draw falls where the victim
		// stays at home.
		Random.Range(0, 4); // the seeded draw that follows leaves the victim at home
		var noise = Noise(1);
		Assert.False(noise.signalling.activeSelf);
		Assert.True(noise.anim_victim.gameObject.activeSelf);
		// A -1 message arms the house and shows the trigger; while it is armed, moving at 100 for
		// 0.5 seconds gives noise 0.15, a rise of 0.3 per second, and the noise bar's fill follows
		// it.
		noise.SendMessage("Take_Message", -1f);
		Assert.True(noise.triggers[0].activeSelf);
		var body = game.player.GetComponent<Rigidbody>();
		body.velocity = new Vector3(0, 0, 100);
		Scene.Run(0.5f);
		Assert.Equal(0.15f, noise.noise_value, 3);
		Assert.Equal(0.15f, Mission_stealing.noise_line.fillAmount, 3);
		body.velocity = Vector3.zero;
		Scene.Run(1);
		// Standing still for one second lowers 0.15 to 0.05, so the noise falls by 0.1 per second.
		Assert.Equal(0.05f, noise.noise_value, 3);
		noise.SendMessage("Take_Message", 1f);
		body.velocity = new Vector3(0, 0, 100);
		Scene.Run(0.5f);
		// After the 1 message the same half second adds 0.3 instead of 0.15, taking 0.05 to 0.35.
		Assert.Equal(0.35f, noise.noise_value, 3);
		// A -2 message zeroes the noise and hides the trigger.
		noise.SendMessage("Take_Message", -2f);
		Assert.Equal(0, noise.noise_value);
		Assert.False(noise.triggers[0].activeSelf);
		// The body still moves at 100, so after re-arming, two seconds of noise make the victim
		// cower at the hiding point, call the police and hide the noise panel.
		noise.SendMessage("Take_Message", -1f);
		noise.SendMessage("Take_Message", 1f);
		Scene.Run(2);
		Assert.True(noise.anim_victim.GetCurrentAnimatorStateInfo(0).IsName("Cowering"));
		Assert.Equal(noise.pos_victim.position, noise.anim_victim.transform.position);
		Assert.True(Mission_stealing.isEnable_cops);
		Assert.Equal("police", noise.GetComponent<AudioSource>().clip.name);
		Assert.False(Mission_stealing.noise_line.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void The_tutorial_house_makes_no_noise()
	{
		var noise = Noise(0);
		Assert.False(noise.anim_victim.gameObject.activeSelf);
		noise.SendMessage("Take_Message", -1f);
		game.player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 100);
		Scene.Run(1);
		Assert.Equal(0, noise.noise_value);
	}

	/// <summary>
	/// Registers the mini-game object under the given resource path, then builds an inactive lock
	/// of that name with a size 2 trigger, "alarm" and "calm" clips and a signalling material, and
	/// activates it.
	/// </summary>
	Ray_trigger_breaking_lock Lock(Ray_trigger_breaking_lock.Breack_type type, string path, Component game_component)
	{
		Host.Register(path, game_component.gameObject);
		var l = Scene.Inactive<Ray_trigger_breaking_lock>(path);
		Scene.Box(l.gameObject, 2, true);
		l.break_type = type;
		l.aSource = l.gameObject.AddComponent<AudioSource>();
		l.clips = new[] { new AudioClip { name = "alarm" }, new AudioClip { name = "calm" } };
		l.signalling_material = new Material();
		l.gameObject.SetActive(true);
		Host.Frame(0.1f);
		return l;
	}

	[Fact]
	public void A_picked_door_lock_opens_the_door_and_arms_the_code_lock()
	{
		var pins = Scene.Obj("lock").AddComponent<Breaking_lock>();
		pins.count_pins = 2;
		pins.tuttorial = Scene.Obj("hint", pins.transform);
		pins.tuttorial.SetActive(false);
		var alarm = Lock(Ray_trigger_breaking_lock.Breack_type.b_code, "Prefabs/Rooms/Lock_code", Scene.Obj("code").AddComponent<Hacking>());
		var door = Lock(Ray_trigger_breaking_lock.Breack_type.b_lock, "Prefabs/Rooms/Lock", pins);
		door.transform.position = new Vector3(0, 0, 10);
		// With isTuttorial set, the loaded lock game shows its hint, checked just below.
		door.isTuttorial = true;
		door.rigidbody_door = Scene.Obj("door").AddComponent<Rigidbody>();
		door.rigidbody_door.isKinematic = true;
		door.col_old = Scene.Box(door.rigidbody_door.gameObject, 1);
		door.message_taker = alarm.gameObject;
		alarm.transform.position = new Vector3(0, 0, 50);

		Scene.Walk(game.player, door.transform.position);
		Assert.True(Mission_stealing.button_action_stealing.gameObject.activeSelf);
		Mission_stealing.button_action_stealing.onClick.Invoke();
		var game_lock = door.load_object.GetComponent<Breaking_lock>();
		Assert.True(game_lock.tuttorial.activeSelf);
		// While a mini-game is open the camera draws nothing (mask 0) and day colour editing
		// stops; closing it restores -1, every layer.
		Assert.Equal(0, Camera.main.cullingMask);
		Assert.False(game.ui.isDayColorEdit);
		Assert.True(game.ik.anim.GetCurrentAnimatorStateInfo(0).IsName("Empty_right_hand"));
		Host.Frame(0.1f);
		Assert.False(game_lock.isFinish);
		// Closing without finishing only destroys the mini-game, so the action button comes back
		// for another try.
		game_lock.Button_close();
		Scene.Run(0.2f);
		Assert.True(Mission_stealing.button_action_stealing.gameObject.activeSelf);
		Assert.Equal(-1, Camera.main.cullingMask);
		Mission_stealing.button_action_stealing.onClick.Invoke();
		game_lock = door.load_object.GetComponent<Breaking_lock>();
		// Two pins reach count_pins 2, which sets isFinish; the door reacts on the next frame.
		game_lock.Button_pin();
		game_lock.Button_pin();
		Host.Frame(0.1f);
		Assert.False(door.rigidbody_door.isKinematic);
		// The freed door is pushed with a velocity of 1000 along z, the lock deactivates, and its
		// alarm lock starts the looping "alarm" sound and the countdown.
		Assert.Equal(1000f, door.rigidbody_door.velocity.z, 2);
		Assert.Equal(-1, Camera.main.cullingMask);
		Assert.True(game.ui.isDayColorEdit);
		Assert.False(door.gameObject.activeSelf);
		// The destroyed mini-game converts to false like any destroyed Unity object.
		Assert.False(game_lock);
		Assert.Equal("alarm", alarm.aSource.clip.name);
		Assert.True(alarm.aSource.loop);
		Assert.StartsWith("Time 0:", Mission_stealing.text_message.text);
	}

	[Fact]
	public void The_alarm_is_delayed_by_a_hacked_phone_and_then_calls_the_police()
	{
		var noise = Noise(1);
		var code = Scene.Obj("code").AddComponent<Hacking>();
		code.code = "12";
		var alarm = Lock(Ray_trigger_breaking_lock.Breack_type.b_code, "Prefabs/Rooms/Lock_code", code);
		alarm.message_taker_steal_noice = noise.gameObject;
		// "active" starts the alarm; after a second the signalling material's _TintColor has a
		// non-zero alpha.
		alarm.Take_Message("active");
		Scene.Run(1);
		Assert.NotEqual(0f, alarm.signalling_material.GetColor("_TintColor").a);
		Scene.Walk(game.player, alarm.transform.position);
		Mission_stealing.button_action_stealing.onClick.Invoke();
		var hack = alarm.load_object.GetComponent<Hacking>();
		hack.Button_number(9);
		hack.Button_number(9);
		// The two wrong digits 9 and 9 show -10 in red.
		Assert.Equal("-10", alarm.timer_signalling.text_add_time.text);
		Assert.Equal(Color.red, alarm.timer_signalling.text_add_time.color);
		hack.Button_connect();
		Host.Frame(0.1f);
		// Connecting the hacked phone then shows +280 in green and switches the sound to "calm";
		// the 300 seconds run below still reach "Time 0:00".
		Assert.Equal("+280", alarm.timer_signalling.text_add_time.text);
		Assert.Equal(Color.green, alarm.timer_signalling.text_add_time.color);
		Assert.Equal("calm", alarm.aSource.clip.name);
		Scene.Run(300);
		Assert.Equal("Time 0:00", Mission_stealing.text_message.text);
		Assert.True(Mission_stealing.isEnable_cops);
		// When the timer runs out, the house given as message_taker_steal_noice receives it, and
		// its victim cowers just as after the noise test.
		Assert.True(noise.anim_victim.GetCurrentAnimatorStateInfo(0).IsName("Cowering"));
		Assert.False(alarm.gameObject.activeSelf);
	}

	[Fact]
	public void A_failed_hack_calls_the_police_and_a_cracked_safe_pays()
	{
		var alarm = Lock(Ray_trigger_breaking_lock.Breack_type.b_code, "Prefabs/Rooms/Lock_code", Scene.Obj("code").AddComponent<Hacking>());
		Scene.Walk(game.player, alarm.transform.position);
		Mission_stealing.button_action_stealing.onClick.Invoke();
		var hack = alarm.load_object.GetComponent<Hacking>();
		// Twelve zeros fail the hack: the police are called, the lock deactivates and the
		// mini-game is destroyed after one frame.
		for (int i = 0; i < 12; i++) hack.Button_number(0);
		Host.Frame(0.1f);
		Assert.True(Mission_stealing.isEnable_cops);
		Assert.False(alarm.gameObject.activeSelf);
		Assert.False(hack);

		var safe = Lock(Ray_trigger_breaking_lock.Breack_type.b_safe_code, "Prefabs/Rooms/Lock_safe_code", Scene.Obj("safe").AddComponent<Breaking_scroll_lock>());
		safe.transform.position = new Vector3(0, 0, 20);
		Scene.Walk(game.player, safe.transform.position);
		Mission_stealing.button_action_stealing.onClick.Invoke();
		var dial = safe.load_object.GetComponent<Breaking_scroll_lock>();
		// Four scrolls reach the default count_clicks of 4, so the safe opens and pays an amount
		// from 220 to 319, both ends included by InRange.
		for (int i = 0; i < 4; i++) dial.Button_scroll();
		Host.Frame(0.1f);
		Assert.InRange(Game.money, 220, 319);
		Assert.False(safe.gameObject.activeSelf);
		Assert.False(dial);
	}
}
