// Stand-in for the game's Unity scenes and prefabs: the scene table, written as plain data: every object, tag, child, public field and array that the
// scripts of each scene look up. Art and sound are placeholders named after their role.
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds one scene of the table by index. Persistent fills the static prefab fields that Menu and
/// Level read, so scene 0 or 8 must be built before any of scenes 1 to 7, or weapons, perks and
/// enemies are still null there.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// A scene's position in this array is the index Build takes: "first" is 0, "mainmenu_beta" 1,
	/// "level2" to "level7" are 2 to 7, and "boot" is 8.
	/// </summary>
	public static readonly string[] names = { "first", "mainmenu_beta", "level2", "level3", "level4", "level5", "level6", "level7", "boot" };
	// The mission of each level 2..7 (children of Mission_Manager); level 6 is the throwing level.
	static readonly string[] missions = { "kills", "collect", "repair", "going", "waiting", "kill_some" };
	/// <summary>
	/// Level compares its index with this value, so only level 6 gets a spawner with trow_level
	/// set; missions[6 - 2] is "waiting", so that level runs the waiting mission.
	/// </summary>
	const int trow_level = 6;

	/// <summary>
	/// The transform of the inactive holder that Persistent creates; Weapon, ShopItem and Popup
	/// parent their objects to it, so it must be set before any of them runs.
	/// </summary>
	static Transform prefabs;
	/// <summary>
	/// These stay set between Build calls because they are static, which lets scenes built later
	/// reuse the prefabs made for scene 0 or 8.
	/// </summary>
	static GameObject[] weapons, enemies, perks;
	static GameObject rock, fire, skeleton, money, weapon_pickup, effect, weapon_gui, tree;

	/// <summary>
	/// The checks are not exclusive: index 0 builds the prefabs and manager and then the device
	/// check, index 8 the prefabs and manager and then the boot object. Any index outside 0 to 8
	/// builds nothing. Each build of 0 or 8 runs Persistent again and makes a new holder and
	/// manager.
	/// </summary>
	public static void Build(int index)
	{
		if (index == 0 || index == 8) Persistent();
		if (index == 0) DeviceCheck();
		if (index == 1) Menu();
		if (index >= 2 && index <= 7) Level(index);
		if (index == 8) Obj("boot", null).AddComponent<load_menu>();
	}

	// ---------------------------------------------------------------- helpers
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		// The tag is set first, and the position is local. With a null parent the object is a
		// root, so Obj("wall", null, 30, 1, 30) stands at world (30, 1, 30).
		var g = new GameObject(name);
		if (tag != null) g.tag = tag;
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// These placeholder assets carry only a name. Texs("fuel", 11), for example, gives fuel0 to
	/// fuel10.
	/// </summary>
	static Texture Tex(string name) { return new Texture { name = name }; }
	static Texture[] Texs(string name, int count) { return Enumerable.Range(0, count).Select(i => Tex(name + i)).ToArray(); }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static AudioClip[] Clips(string name) { return new[] { Clip(name) }; }
	static Material Mat(string name) { return new Material { name = name }; }

	// A GUITexture w x h pixels round a point of the 800 x 480 screen.
	static GUITexture Gui(string name, Transform parent, float px, float py, float w = 80, float h = 60, bool active = true)
	{
		GameObject g = Obj(name, parent);
		// The world position is set after parenting, so the screen point is the same whatever the
		// parent's position.
		g.transform.position = new Vector3(px / 800, py / 480, 0);
		g.transform.localScale = new Vector3(0, 0, 1);
		var t = g.AddComponent<GUITexture>();
		t.texture = Tex(name);
		t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		t.color = new Color(0.5f, 0.5f, 0.5f, 1);
		g.SetActive(active);
		return t;
	}

	// A GUITexture over the whole screen.
	static GUITexture Overlay(string name, Transform parent, float alpha, bool active = true)
	{
		// With an empty inset and scale 1, the texture fills the screen at its centre (400, 240).
		// The alpha argument sets how visible it starts: 0 is invisible, 1 opaque.
		GUITexture t = Gui(name, parent, 400, 240, 0, 0, active);
		t.transform.localScale = new Vector3(1, 1, 1);
		t.color = new Color(0.5f, 0.5f, 0.5f, alpha);
		return t;
	}

	/// <summary>
	/// The point is mapped to a screen fraction as in Gui; the default (400, 240) gives (0.5, 0.5),
	/// the screen centre.
	/// </summary>
	static GUIText Text(string name, Transform parent, float px = 400, float py = 240, string text = "")
	{
		GameObject g = Obj(name, parent);
		g.transform.position = new Vector3(px / 800, py / 480, 0);
		var t = g.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	static void Sphere(GameObject g, float radius, bool trigger)
	{
		var c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
	}

	/// <summary>
	/// The Rigidbody is kinematic unless told otherwise. Money, the weapon pickup, the player and
	/// the gas balloon pass false.
	/// </summary>
	static GameObject Body(GameObject g, float radius, bool trigger, bool kinematic = true)
	{
		g.AddComponent<Rigidbody>().isKinematic = kinematic;
		Sphere(g, radius, trigger);
		return g;
	}

	// Inspector values shared by several scripts: each named field the component has gets its value.
	static void Fill(Component c, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
		{
			var f = c.GetType().GetField((string)fields[i]);
			if (f != null) f.SetValue(c, fields[i + 1]);
		}
	}

	/// <summary>
	/// Windows start inactive. Their children are built active but stay hidden until the window
	/// itself is activated.
	/// </summary>
	static GameObject Window(string name, Transform parent)
	{
		GameObject w = Obj(name, parent);
		w.SetActive(false);
		return w;
	}

	// ---------------------------------------------------------------- prefabs (kept in one inactive, persistent holder)
	static void Persistent()
	{
		// The holder survives scene loads and is inactive, so no prefab under it is
		// activeInHierarchy. Their behaviours never awake or update; only copies made from them
		// do.
		GameObject holder = Obj("prefabs", null);
		Object.DontDestroyOnLoad(holder);
		holder.SetActive(false);
		prefabs = holder.transform;

		// The order of this array matters: Menu sizes the shop's parallel arrays (GUIs, costs,
		// gold flags, owned counts) from weapons.Length, which is 5, and indexes them the same
		// way.
		weapons = new[] {
			Weapon("pistol", "handgun", 0, false, "AddDemage", 25, 12),
			Weapon("shotgun", "shootgun", 300, false, "AddDemage", 50, 6),
			Weapon("rifle", "rifle", 900, false, "AddDemage", 40, 30),
			Weapon("plasma_gun", "handgun", 200, true, "StartPlazma", 100, 5),
			Weapon("electro_gun", "rifle", 5000, true, "ElectroShook", 30, 20) };
		rock = Obj("rock", prefabs);
		rock.AddComponent<dn>().sec = 3;
		fire = Obj("fire", prefabs);
		fire.AddComponent<ParticleEmitter>().emit = true;
		skeleton = Obj("skeleton", prefabs);
		effect = Obj("perk_effect", prefabs);
		effect.AddComponent<dn>().sec = 2;
		tree = Obj("tree", prefabs);
		// Money and the weapon pickup are non-kinematic trigger spheres of radius 1.5.
		money = Body(Obj("money", prefabs), 1.5f, true, false);
		money.AddComponent<money>();
		weapon_pickup = Body(Obj("weapon_pickup", prefabs), 1.5f, true, false);
		weapon_pickup.AddComponent<pickup_weapon>().Weapon_name = "shotgun";
		// These enemy prefabs are made after rock, fire and skeleton, because Enemy passes those
		// objects to the script through Fill.
		GameObject ii = Enemy<Canibal_II>("Canibal_II", prefabs), bowl = Enemy<Canibal_II_bowl>("Canibal_II_bowl", prefabs), fat = Enemy<Canibal_II_fat>("Canibal_II_fat", prefabs);
		// The three prefabs repeat across eleven entries: Canibal_II 4 times, Canibal_II_bowl 3
		// and Canibal_II_fat 4.
		enemies = new[] { ii, bowl, ii, bowl, ii, fat, fat, bowl, fat, ii, fat };
		weapon_gui = ShopItem("weapon_gui", false);
		// Five perk items, each with a count text. Menu's percs_costs lists the costs in this same
		// order: kill_all 10, max_power 10, end_level 20, god_mode 15, inf_bullets 10.
		perks = new[] { "perk_kill_all", "perk_max_power", "perk_end_level", "perk_god_mode", "perk_inf_bullets" }.Select(p => ShopItem(p, true)).ToArray();
		// Manager runs last because it reads money and weapon_pickup and its popups parent to the
		// holder.
		Manager();
	}

	static GameObject Weapon(string name, string weapon_class, float cost, bool for_gold, string message, int demage, int clip)
	{
		GameObject g = Obj(name, prefabs);
		g.AddComponent<AudioSource>();
		var w = g.AddComponent<weapon>();
		w.weapon_class = weapon_class;
		w.weapon_gui = Tex(name + "_slot");
		w.weapon_ico = Tex(name + "_shop");
		w.weapon_cost = cost;
		w.weapon_for_gold = for_gold;
		w.demage_message = message;
		w.demage = demage;
		// Bullets start equal to the clip size, so every weapon starts full.
		w.clip = w.bullets = clip;
		w.shot_sound = Clip(name + "_shot");
		w.reload_sound = Clip(name + "_reload");
		// The flash emitter sits half a unit ahead of the weapon's origin.
		Obj("flash", g.transform, 0, 0, 0.5f).AddComponent<ParticleEmitter>();
		return g;
	}

	// An enemy: ten bone hit zones (the last one the head) round its root, an animator, an agent and a voice.
	static GameObject Enemy<T>(string name, Transform parent, float x = 0, float z = 0) where T : MonoBehaviour, new()
	{
		// The root is tagged "enemy_man" and each bone "enemy", so the root and its hit zones can
		// be told apart by tag.
		GameObject e = Obj(name, parent, x, 0, z, "enemy_man");
		e.AddComponent<NavMeshAgent>();
		e.AddComponent<AudioSource>();
		var a = e.AddComponent<Animator>();
		a.AddLayer("Base Layer.stay_agresive", "hits|Base Layer.hit1|0.8", "idle_run|Base Layer.Runs|0");
		a.AddLayer("hirts.null", "hirts|hirts.Hirts|0.5");
		for (int i = 0; i < 10; i++)
		{
			// Bones alternate between x -0.8 and 0.8 and climb 0.8 each, from y 1 for bone0 to y
			// 8.2 for bone9, the head. Each is a kinematic trigger sphere of radius 1.
			GameObject bone = Body(Obj("bone" + i, e.transform, i % 2 == 0 ? -0.8f : 0.8f, 1 + i * 0.8f, 0, "enemy"), 1, true);
			var zone = bone.AddComponent<enemy_colliders>();
			// anim_ind cycles 0 to 5, so bones 6 to 9 reuse 0 to 3, and the head gets 3.
			zone.anim_ind = i % 6;
			zone.head = i == 9;
		}
		// Every enemy class gets the same sounds and prefabs; trow starts false.
		Fill(e.AddComponent<T>(), "die_sounds", Clips("die"), "headshoot_sounds", Clips("headshot"), "hit_sounds", Clips("hit"),
			"skream_sounds", Clips("scream"), "step_sound", Clip("step"), "trow_sound", Clip("throw"), "fire_scream", Clip("fire_scream"),
			"rock", rock, "fire_particles", fire, "skelet", skeleton, "enemy_ind", Tex("enemy_indicator"), "trow", false);
		return e;
	}

	static GameObject ShopItem(string name, bool count)
	{
		// The item sits at the screen corner with an empty inset, so it has no layout beyond the
		// GUICorrection values set next.
		GUITexture t = Gui(name, prefabs, 0, 0, 0, 0);
		var c = t.gameObject.AddComponent<GUICorrection>();
		c.xp = c.yp = 5;
		c.xs = c.ys = 3.5f;
		c.center = true;
		// Only perk items get the "count" text; the weapon item does not.
		if (count) Text("count", t.transform, 400, 120);
		return t.gameObject;
	}

	static GameObject Popup(string name)
	{
		// The popup is centred, and it stays inactive under the holder until a copy is made.
		GUITexture t = Gui(name, prefabs, 400, 240, 0, 0);
		var s = t.gameObject.AddComponent<GUICorrection_sized>();
		s.WorldPosition = s.timer_need = true;
		s.xs = 3;
		s.ys = 1;
		return t.gameObject;
	}

	// ---------------------------------------------------------------- scene 0 and 8: the persistent game manager
	static void Manager()
	{
		// The root is tagged "manager". Its windows and buttons are all its children.
		GameObject m = Obj("game_manager", null, tag: "manager");
		m.AddComponent<AudioSource>();
		Transform t = m.transform;
		Gui("pause_button", t, 760, 440, 60, 60);
		Transform win = Window("window_win", t).transform;
		string[] lines = { "kills", "headshots", "money collect", "reward for mission", "total" };
		for (int i = 0; i < lines.Length; i++)
		{
			// Rows go down the screen 50 pixels apart, from y 380 to 180, while yp goes from 8 to
			// 4. The zero alpha makes every row invisible at first.
			GUIText line = Text(lines[i], win, 400, 380 - 50 * i);
			line.color = new Color(1, 1, 1, 0);
			var c = line.gameObject.AddComponent<GUICorrectionText>();
			c.sizet = 3;
			c.xp = 3;
			c.yp = 8 - i;
		}
		Gui("replay", win, 300, 60);
		Gui("continue", win, 500, 60);
		Transform lose = Window("window_lose", t).transform;
		Text("money collect", lose, 400, 300);
		Gui("replay", lose, 300, 60);
		Gui("continue", lose, 500, 60);
		Gui("reanimate", lose, 400, 160);
		Transform buy = Window("window_buy_defibrillator", t).transform;
		Gui("buy", buy, 300, 100);
		Gui("no_thanks", buy, 500, 100);
		Transform pause = Window("window_pause", t).transform;
		Gui("min", pause, 300, 300);
		Text("secvensety", pause, 400, 300);
		Gui("max", pause, 500, 300);
		// These starting textures, auto off and manual on, match the tupe_control textures given
		// to gamemanager below.
		Gui("auto_shot", pause, 300, 200).texture = Tex("auto_off");
		Gui("manual_shot", pause, 500, 200).texture = Tex("manual_on");
		Gui("replay", pause, 250, 80);
		Gui("continue", pause, 400, 80);
		Gui("mainmenu", pause, 550, 80);
		Transform help = Window("window_help", t).transform;
		// The help window's background is opaque, and next_help_button is built after it, over it.
		Overlay("window", help, 1);
		Gui("next_help_button", help, 400, 60);
		// The loading overlay is opaque and active from the start, covering the whole screen.
		Overlay("loading", t, 1);
		var gm = m.AddComponent<gamemanager>();
		gm.prizes = new[] { 100 };
		// Six help textures. Their order is not the order of the missions array, and "cach" has no
		// mission of that name.
		gm.help_textures = new[] { "kills", "collect", "going", "waiting", "cach", "repair" }.Select(s => Tex("help_" + s)).ToArray();
		gm.headshotobject = Popup("headshot");
		gm.doublekillbject = Popup("double_kill");
		gm.multikillbject = Popup("multi_kill");
		// Of the three popups, only multi_kill has scaling set.
		gm.multikillbject.GetComponent<GUICorrection_sized>().scaling = true;
		gm.weapons_pickup = new[] { weapon_pickup };
		gm.weapon_yes = true;
		// Three equipment slots, the same count as the HUD's gun buttons and the shop's weapon
		// slots.
		gm.weapon_equpe = new GameObject[3];
		gm.money_pref = money;
		gm.sheelds = 1;
		gm.tupe_control_ray_on = Tex("auto_on");
		gm.tupe_control_ray_off = Tex("auto_off");
		gm.tupe_control_button_on = Tex("manual_on");
		gm.tupe_control_button_off = Tex("manual_off");
		gm.weapon_pickup_sound = Clip("weapon_pickup");
		gm.money_pickup_sound = Clip("money_pickup");
		gm.pause_audio = Clip("pause");
		gm.button_audio = Clip("button");
	}

	// Scene 0: the device check over a background, with its fade, quit and yes.
	static void DeviceCheck()
	{
		// The device check runs on an opaque full-screen root. Its fade starts at alpha 0 and
		// inactive, and quit and yes start hidden too.
		GameObject f = Overlay("fpstest", null, 1).gameObject;
		Overlay("fade", f.transform, 0, false);
		Gui("quit", f.transform, 300, 100, active: false);
		Gui("yes", f.transform, 500, 100, active: false);
		var test = f.AddComponent<fpstest>();
		// Fifty entries, all zero at first.
		test.center = new float[50];
		test.not_support_texture = Tex("not_supported");
	}

	// ---------------------------------------------------------------- scene 1: splash, level picker, episode map and shop
	static void Menu()
	{
		GameObject menu = Obj("menu", null);
		menu.AddComponent<AudioSource>();
		var mm = menu.AddComponent<mainmenu>();
		// Range(2, 6) gives 2 to 7, so the textures are level2 to level7, one for each level
		// scene.
		mm.levelTextures = Enumerable.Range(2, 6).Select(i => Tex("level" + i)).ToArray();
		mm.enter_sound = Clip("enter");
		mm.button_audio = Clip("button");
		// The scripts find these groups by tag: menu_splash, menu_levels, GUI, mission_window,
		// episode.
		Transform splash = Obj("splash", null, tag: "menu_splash").transform;
		Gui("enter", splash, 80, 240, 120, 60);
		Overlay("splash_screen", splash, 0);
		Overlay("loading", splash, 1);
		Transform levels = Obj("levels", null, tag: "menu_levels").transform;
		// The first picker tile shows level2, the first of levelTextures.
		Gui("level1", levels, 100, 300, 160, 100).texture = Tex("level2");
		Gui("arrow_left", levels, 40, 190, 50, 50);
		Gui("play", levels, 100, 190, 50, 50);
		Gui("arrow_right", levels, 160, 190, 50, 50);

		Transform gui = Obj("GUI", null, tag: "GUI").transform;
		Gui("fuel", gui, 120, 440, 160, 40);
		// fuel_red covers fuel exactly but starts with alpha 0.
		Gui("fuel_red", gui, 120, 440, 160, 40).color = new Color(1, 0, 0, 0);
		Gui("shop", gui, 60, 380);
		Transform nofuel = Window("window_notfuel", gui).transform;
		Text("time", nofuel, 400, 300);
		Gui("full_tank", nofuel, 300, 130);
		Gui("close_button", nofuel, 500, 130);
		// The no-money and no-gold windows share one layout.
		foreach (string name in new[] { "window_nomoney", "window_nogold" })
		{
			Transform w = Window(name, gui).transform;
			Text("deal", w, 400, 300);
			Gui("shop", w, 300, 200);
			Gui("offer", w, 400, 200);
			Gui("close_button", w, 500, 200);
		}
		Transform shop = Window("window_shop", gui).transform;
		Obj("weapons", shop);
		Obj("percs", shop);
		Text("offers", Obj("money", shop).transform, 400, 240, "MONEY PACKS");
		Text("cost", shop, 380, 110);
		Gui("money_ico", shop, 440, 110, 30, 30);
		Gui("bay_button", shop, 400, 60, 120, 50);
		Transform slots = Window("window_weapon_slot", shop).transform;
		// The slots stand at x 250, 400 and 550.
		for (int i = 1; i <= 3; i++) Gui("slot_" + i, slots, 100 + 150 * i, 240);
		Transform bay = Window("window_weapon_bay", shop).transform;
		Gui("weapon_screen", bay, 400, 300, 200, 100);
		Gui("equpe", bay, 300, 170);
		Gui("ok", bay, 500, 170);
		string[] tabs = { "weapons_button", "powerups_button", "money_button", "map_button" };
		// The four tabs run along the top of the screen at x 250, 350, 450 and 550.
		for (int i = 0; i < tabs.Length; i++) Gui(tabs[i], shop, 250 + 100 * i, 440);

		GUITexture mission_window = Gui("mission_window", null, 400, 240, 600, 360);
		mission_window.tag = "mission_window";
		var sized = mission_window.gameObject.AddComponent<GUICorrection_sized>();
		sized.xs = sized.ys = 7.5f;
		sized.center = true;
		Gui("screen", mission_window.transform, 400, 260, 300, 200);
		Gui("screen_closed", mission_window.transform, 400, 260, 300, 200, false);
		Gui("play_button", mission_window.transform, 650, 90);
		Gui("close_button", mission_window.transform, 700, 400);

		GameObject cam = Obj("Main Camera", null, 0, 30, 0, "MainCamera");
		// The camera is 30 units up, turned 90 degrees about x, so it looks straight down on the
		// episodes.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		var map = cam.AddComponent<menu_map>();
		Material[] looks = { Mat("mission_closed"), Mat("mission_open"), Mat("mission_in_progress") };
		map.episodes = new GameObject[2];
		for (int e = 0; e < 2; e++)
		{
			// The episodes are at x -15 and 20, 5 units below the origin, each with a solid sphere
			// of radius 3.
			GameObject episode = Obj("episode" + (e + 1), null, e == 0 ? -15 : 20, -5, 0, "episode");
			Sphere(episode, 3, false);
			map.episodes[e] = episode;
			for (int i = 0; i < 3; i++)
			{
				// Missions sit at local x -6, 0 and 6. Their colliders start disabled.
				GameObject mission = Body(Obj("mission", episode.transform, -6 + 6 * i, 5, 6), 1.5f, false);
				mission.collider.enabled = false;
				mission.AddComponent<Renderer>().material = looks[0];
				var mm2 = mission.AddComponent<mission_map>();
				// The level number is 2 + 3e + i, so episode1 holds levels 2 to 4 and episode2
				// levels 5 to 7, the same indices Build takes.
				mm2.level = 2 + 3 * e + i;
				// The textures go closed, open, in progress; each mission starts with the closed
				// material.
				mm2.mission_textures = looks;
				mm2.mission_screen = Tex("mission_level" + mm2.level);
				mm2.close_button_level = Tex("locked");
				mm2.play_button_level = Tex("play");
			}
		}
		map.fuel_ind = Texs("fuel", 11);
		map.baks = 500;
		map.weapons = weapons;
		int n = weapons.Length;
		// These arrays are parallel to weapons and have its length of 5.
		map.weapons_guis = new GameObject[n];
		map.weapons_costs = new int[n];
		map.weapons_for_gold = new bool[n];
		map.have_weapons = new int[n];
		map.weapon_gui_prefab = weapon_gui;
		map.percs = perks;
		map.percs_guis = new GameObject[perks.Length];
		map.percs_costs = new[] { 10, 10, 20, 15, 10 };
		map.have_percs = new int[perks.Length];
		map.percs_sum = new GUIText[perks.Length];
		map.gold_ico = Tex("gold");
		map.backs_ico = Tex("baks");
		map.bay_texture = Tex("buy");
		map.take_texture = Tex("take");
	}

	// ---------------------------------------------------------------- scenes 2..7: the game levels
	static void Level(int index)
	{
		// The player with its camera rig (the camera's trigger holds the zoom point, so the camera's own
		// look-behind ray passes it), its weapon position and its GUI.
		GameObject p = Body(Obj("Player", null, 0, 2, 0, "Player"), 2, false, false);
		p.AddComponent<AudioSource>();
		var pa = p.AddComponent<Animator>();
		pa.AddLayer("Base Layer.idle");
		pa.AddLayer("weapons.idle_gun", "reload_gun|weapons.reload_gun|1");
		// The pivot is 4 units above the player. The zoom point is 6 units behind it, the normal
		// point 10, and the camera starts at the normal point.
		Transform privot = Obj("camera_privot", p.transform, 0, 4, 0).transform;
		Obj("camera_zoom", privot, 0, 0, -6);
		Obj("camera_normal_pos", privot, 0, 0, -10);
		GameObject cam = Obj("Main Camera", privot, 0, 0, -10, "MainCamera");
		cam.AddComponent<Camera>();
		Sphere(cam, 5, true);
		cam.AddComponent<Col_cam>();
		Obj("health_bar", cam.transform).AddComponent<Renderer>().material = Mat("health");
		Obj("sheeld_bar", cam.transform).AddComponent<Renderer>().material = Mat("shield");
		var hero = p.AddComponent<hero_controler>();
		hero.weapon_position = Obj("weapon_position", p.transform, 1, 1, 1).transform;
		hero.weapons_gui = new GUITexture[3];
		hero.equp_weapons = new GameObject[3];
		hero.speedrotation = 0.1f;
		hero.percs_audio = new[] { Clip("max_power"), Clip("inf_bullets"), Clip("god_mode"), Clip("kill_all") };
		hero.Hits_Sounds = Clips("player_hit");
		hero.die_sound = Clip("player_die");
		hero.Weapon_change_sound = Clip("weapon_change");
		// All four effects share one prefab.
		hero.god_mode_effect = hero.max_power_effect = hero.max_bulets_effect = hero.kill_all_effect = effect;

		Transform gui = Obj("GUI", null, tag: "GUI").transform;
		Obj("Controllers", gui).AddComponent<UMJDemo_Joystick>();
		Gui("shoot_button", gui, 700, 100, 100, 100);
		Gui("Reload_button", gui, 700, 220);
		GUITexture hirt = Overlay("hirt_effect", gui, 0);
		hirt.gameObject.AddComponent<AudioSource>();
		hirt.gameObject.AddComponent<hirt_eff>();
		string[] perk_buttons = { "endlevel_gui", "maxpower_gui", "infbullets_gui", "god_gui", "killall_gui" };
		// The perk buttons sit at x 60, 140, 220, 300 and 380, all hidden at first.
		for (int i = 0; i < perk_buttons.Length; i++) Gui(perk_buttons[i], gui, 60 + 80 * i, 440, active: false);
		// The buttons are named 1_gun to 3_gun, at x 480, 560 and 640.
		for (int i = 1; i <= 3; i++) Gui(i + "_gun", gui, 400 + 80 * i, 440);
		GUITexture cross = Gui("cross_hit", gui, 400, 240, 40, 40);
		// The hit cross starts invisible (alpha 0).
		cross.color = new Color(1, 1, 1, 0);
		cross.gameObject.AddComponent<cross_hit_eff>();

		// The spawner: one spawn point in the player's sight, two behind walls.
		GameObject inst = Obj("instantiater", null, tag: "instantiater");
		var spawner = inst.AddComponent<enemy_instantiater>();
		spawner.enemy_count = 3;
		spawner.wave_time = 2;
		spawner.enemy_prefab = enemies;
		// Spawn points at x -60, 0 and 60, 60 units ahead; throw points at x -40, 0 and 40, 40
		// units ahead. The tags are "spawm_point" and "points_for_trow".
		spawner.spawm_points = new[] { -60, 0, 60 }.Select(x => Obj("spawn_point", inst.transform, x, 0, 60, "spawm_point")).ToArray();
		spawner.points_for_trow = new[] { -40, 0, 40 }.Select(x => Obj("trow_point", inst.transform, x, 0, 40, "points_for_trow")).ToArray();
		spawner.trow_level = index == trow_level;
		// The walls are solid spheres of radius 6 at x -30 and 30, 30 units ahead, without
		// rigidbodies.
		foreach (int x in new[] { -30, 30 }) Sphere(Obj("wall", null, x, 1, 30), 6, false);
		// This enemy is built straight into the scene as an active root, so unlike the prefabs
		// under the holder it awakes and runs.
		Enemy<Canibal_II>("Canibal_II", null, 0, 40);

		// The mission: all six kinds, the level's one active.
		GameObject mission = Obj("Mission_Manager", null);
		mission.AddComponent<AudioSource>();
		Transform repair = Obj("repair", mission.transform).transform, collect = Obj("collect", mission.transform).transform;
		Transform waiting = Obj("waiting", mission.transform).transform, going = Obj("going", mission.transform).transform;
		Text("nums", collect, 700, 380);
		MissionObject("machine", repair, -20);
		MissionObject("generator", repair, -30);
		// The boxes stand at z -20, -26 and -32.
		for (int i = 1; i <= 3; i++) MissionObject("box", collect, -6 * i - 14);
		MissionObject("car", waiting, -20);
		MissionObject("point", going, -20);
		MissionObject("point", going, -30);
		GameObject kills = Obj("kills", mission.transform, tag: "killsmanager");
		Text("nums", kills.transform, 700, 380);
		kills.AddComponent<kills_manager>();
		GameObject some = Obj("kill_some", mission.transform);
		var bar = Gui("bar", some.transform, 400, 440, 0, 20).gameObject.AddComponent<GUICorrection_for_bars>();
		bar.xp = 2;
		bar.yp = 9;
		bar.ys = 0.4f;
		GameObject runer = Enemy<Canibal_II_Runer>("enemy_runer", some.transform, 0, 100);
		// The runner starts 100 units ahead with agent speed 40. Point_Runer is 300 units ahead.
		runer.GetComponent<NavMeshAgent>().speed = 40;
		Obj("Point_Runer", some.transform, 0, 0, 300, "Point_Runer");
		some.AddComponent<kill_some>();
		// Mission_Manager is added after every mission kind exists under it.
		mission.AddComponent<Mission_Manager>();
		// Only the kind whose name equals missions[index - 2] stays active. For index 4, for
		// example, that is "repair", and the others never awake.
		foreach (Transform kind in new[] { repair, collect, waiting, going, kills.transform, some.transform })
			kind.gameObject.SetActive(kind.name == missions[index - 2]);

		// Pickups and props.
		Object.Instantiate(money, new Vector3(-8, 2, 0), Quaternion.identity);
		Object.Instantiate(weapon_pickup, new Vector3(8, 2, 0), Quaternion.identity);
		GameObject balon = Body(Obj("gas_balon", null, 20, 2, 20), 2, false, false);
		GameObject flame = Obj("flame", balon.transform, 0, 2, 0);
		flame.AddComponent<ParticleEmitter>();
		flame.AddComponent<Fire>();
		balon.AddComponent<fire_gas_balon>();
		// The trees use radius 10 and kolvo 5.
		var trees = Obj("trees", null, 60, 0, -60).AddComponent<random_instantiater>();
		trees.@object = tree;
		trees.radius = 10;
		trees.kolvo = 5;
		GameObject zone = Obj("dead_zone", null, -45, 2, 0);
		Sphere(zone, 3, false);
		zone.AddComponent<dead_zone>();
		var blood = Obj("blood", null, 5, 0, 5);
		blood.AddComponent<Renderer>().material = Mat("blood");
		var be = blood.AddComponent<blood_effect>();
		// Four sets of three blood textures: blood_a0 to blood_d2.
		be.textures = Texs("blood_a", 3);
		be.textures1 = Texs("blood_b", 3);
		be.textures2 = Texs("blood_c", 3);
		be.textures3 = Texs("blood_d", 3);
		GameObject line = Obj("electro_line", null, -20, 5, 20);
		line.AddComponent<LineRenderer>();
		var el = line.AddComponent<electro_ligthting>();
		el.NodeLength = 2;
		el.NodeLengthDelta = 0.5f;
		Obj("smoke", null, 0, 0, 10).AddComponent<dn>().sec = 1;
		Obj("sky", null).AddComponent<position_zero>().vector = new Vector3(0, 50, 0);
		// Only level 5 gets the lineika object, 50 units ahead.
		if (index == 5) Obj("lineika", null, 0, 0, 50).AddComponent<lineika>();
	}

	static void MissionObject(string name, Transform mission, float z)
	{
		// Every mission object is a kinematic trigger sphere of radius 2, 2 units up, at the given
		// z.
		Body(Obj(name, mission, 0, 2, z), 2, true).AddComponent<mission_object>();
	}
}
