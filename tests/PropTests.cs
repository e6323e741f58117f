// Pickups, props, the resolution-fitted GUI and the effects.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class PropTests
{
	/// <summary>
	/// Formats the pixel inset as x, y, width and height with one decimal each, so comparisons
	/// ignore float noise beyond that.
	/// </summary>
	static string Inset(GUITexture t) { Rect r = t.pixelInset; return r.x.ToString("F1") + " " + r.y.ToString("F1") + " " + r.width.ToString("F1") + " " + r.height.ToString("F1"); }

	[Fact]
	public void Money_touched_by_the_player_is_added_and_removed()
	{
		Game.Level(2);
		// A short walk left reaches the money placed in level 2. It adds between 5 and 99, and the
		// coin is removed.
		Game.Do("drag 300 200 -100 0 0.3", "wait 0.1");
		Assert.InRange(Manager().money, 5, 99);
		Assert.False(Game.Active("money(Clone)"));
	}

	[Fact]
	public void Weapon_pickup_touched_by_the_player_is_told_to_the_manager_and_removed()
	{
		Game.Level(2);
		Assert.True(Game.Active("weapon_pickup(Clone)"));
		Game.Do("drag 100 200 100 0 0.3", "wait 0.1");
		Assert.False(Game.Active("weapon_pickup(Clone)"));
		// The pickup is reported to the manager, which plays the weapon_pickup clip.
		Assert.Equal("weapon_pickup", Manager().audio.lastOneShot.name);
	}

	[Fact]
	public void Gas_balloon_burns_at_the_point_and_in_the_direction_of_the_last_hit()
	{
		Game.Level(2);
		GameObject balon = Game.Obj("gas_balon");
		// The hit point and direction are sent before the damage. The first 20 does not ignite the
		// balloon, but the second 20 does.
		balon.SendMessage("PointDemage", new Vector3(18, 2, 20), SendMessageOptions.RequireReceiver);
		balon.SendMessage("DirDemage", new Vector3(1, 0, 0), SendMessageOptions.RequireReceiver);
		balon.SendMessage("AddDemage", 20, SendMessageOptions.RequireReceiver);
		GameObject flame = balon.transform.Find("flame").gameObject;
		Assert.False(flame.particleEmitter.emit);
		balon.SendMessage("AddDemage", 20, SendMessageOptions.RequireReceiver);
		Assert.True(flame.particleEmitter.emit);
		// The flame sits at the last hit point, with its up axis turned along the hit direction.
		Assert.Equal(new Vector3(18, 2, 20).ToString(), flame.transform.position.ToString());
		Assert.Equal(new Vector3(1, 0, 0).ToString(), flame.transform.up.ToString());
	}

	[Fact]
	public void Random_instantiater_scatters_its_copies_round_it()
	{
		Game.Level(2);
		Game.Do("wait 0.3");
		Transform trees = Game.Obj("trees").transform;
		Transform[] copies = trees.children.ToArray();
		Assert.Equal(5, copies.Length);
		// Five copies each lie within 10.5 units of the parent, scaled above 1.09 in height and
		// sunk below y 0. Their yaws differ, so rotation is scattered too.
		Assert.All(copies, t => Assert.True(Vector3.Distance(t.position, trees.position) <= 10.5f && t.localScale.y > 1.09f && t.position.y < 0));
		Assert.True(copies.Select(t => t.eulerAngles.y).Distinct().Count() > 1);
	}

	[Fact]
	public void Flame_hitting_an_enemy_damages_it_and_sets_it_on_fire()
	{
		Game.Level(2);
		GameObject balon = Game.Obj("gas_balon");
		// The enemy is spawned at x 18, z 30, which is 10 units along z from the burn point.
		GameObject enemy = Spawn("Canibal_II", 18, 30);
		balon.SendMessage("PointDemage", new Vector3(18, 2, 20), SendMessageOptions.RequireReceiver);
		balon.SendMessage("DirDemage", new Vector3(1, 0, 0), SendMessageOptions.RequireReceiver);
		// A single 40 ignites at once, unlike the two hits of 20 above.
		balon.SendMessage("AddDemage", 40, SendMessageOptions.RequireReceiver);
		Game.Do("wait 0.2");
		Assert.True(enemy.GetComponent<Canibal_II>().health < 100);
		Assert.NotNull(enemy.transform.Find("fire(Clone)"));
	}

	[Fact]
	public void Gui_is_fitted_to_the_screen_and_bars_grow_to_their_limit()
	{
		Game.Level(7, true, "perc2", 1);
		Game.Do("tap endlevel_gui", "wait 3");
		GUIText kills = Game.Get<GUIText>("window_win/kills");
		// The kills line is placed at 240, 384 with a font of 47 to 48, and the total uses 144.
		Assert.Equal(240, kills.pixelOffset.x);
		Assert.Equal(384, kills.pixelOffset.y);
		Assert.InRange(kills.fontSize, 47, 48);
		Assert.Equal(144, Game.Get<GUIText>("window_win/total").fontSize);
		var bar = Game.Get<GUICorrection_for_bars>("kill_some/bar");
		float dist = Game.Get<kill_some>("kill_some").dist;
		// The bar is 80 px wide per unit of xs, and xs is 0.024 times the distance, so a distance
		// of 57 gives a width of 109.4.
		Assert.Equal("160.0 432.0 " + (80 * 0.024f * dist).ToString("F1") + " 19.2", Inset(bar.guiTexture));
		// Growth is capped: adding 500 leaves xs at 2.4, a 192 px bar.
		bar.SendMessage("AddSize", 500f, SendMessageOptions.RequireReceiver);
		Assert.Equal(2.4f, bar.xs);
		Game.Start(8);
		Game.Do("wait 1");
		Transform mission = Game.Obj("episode1/mission").transform;
		Game.Do(Game.TapAt(mission.position));
		// The mission window is anchored to the tapped mission's world position, with a 600 by 360
		// inset centred on it.
		Assert.Equal(mission.position.ToString(), Game.Get<GUICorrection_sized>("mission_window").WorldPos.ToString());
		Assert.Equal("-300.0 -180.0 600.0 360.0", Inset(Game.Get<GUITexture>("mission_window")));
		Game.Do("tap mission_window/close_button", "tap shop");
		GUITexture item = Game.Obj("percs").GetComponentInChildren<GUITexture>();
		// Shop items get a 400 by 240 inset at 200, 120.
		Assert.Equal("200.0 120.0 400.0 240.0", Inset(item));
	}

	[Fact]
	public void World_anchored_popups_follow_their_point_sized_by_distance_and_go_after_their_time()
	{
		Game.Level(2);
		// The headshot popup is anchored 8 units above the hit, at (0, 6, 60) for a hit at (0, −2,
		// 60), and is sized to half at that distance.
		Manager().SendMessage("IamHereHeadshoot", new Vector3(0, -2, 60), SendMessageOptions.RequireReceiver);
		Game.Do("wait 0.05");
		GameObject popup = Game.Obj("headshot(Clone)");
		var sized = popup.GetComponent<GUICorrection_sized>();
		Assert.Equal(0.5f, sized.size, 2);
		Assert.Equal(new Vector3(0, 6, 60).ToString(), sized.WorldPos.ToString());
		Vector3 screen = GameObject.FindGameObjectWithTag("MainCamera").camera.WorldToScreenPoint(sized.WorldPos);
		// Its inset sits 240 px below the anchor's screen point and is 72 px wide.
		Assert.Equal(screen.y - 240, popup.guiTexture.pixelInset.y, 1);
		Assert.Equal(72, popup.guiTexture.pixelInset.width, 0);
		Game.Do("wait 1");
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// checks that the popup removed itself after its time.
		Assert.True(popup == null);
		Manager().SendMessage("IamHere", Vector3.zero, SendMessageOptions.RequireReceiver);
		Manager().SendMessage("IamHere", Vector3.zero, SendMessageOptions.RequireReceiver);
		Manager().SendMessage("IamHere", Vector3.zero, SendMessageOptions.RequireReceiver);
		Game.Do("wait 0.5");
		// Three kills in one frame make a multi kill popup, which has grown past 0.2 scale after
		// 0.5 s.
		Assert.True(Game.Obj("multi_kill(Clone)").transform.localScale.x > 0.2f);
	}

	[Fact]
	public void Effects_pulse_hide_play_jitter_remove_and_pin()
	{
		Game.Level(2);
		GUITexture cross = Game.Get<GUITexture>("cross_hit"), hirt = Game.Get<GUITexture>("hirt_effect");
		Game.Do("hold shoot_button 0.05");
		Assert.Equal(1, cross.color.a);
		// The hurt overlay is set to 0.3 alpha to see its pulse and sound take over. The sky is
		// moved to (5, 5, 5) to see it pinned back to (0, 50, 0).
		hirt.color = new Color(1, 1, 1, 0.3f);
		Transform sky = Game.Obj("sky").transform;
		sky.position = new Vector3(5, 5, 5);
		LineRenderer line = Game.Get<LineRenderer>("electro_line");
		Vector3 before = line.points[2];
		Game.Do("wait 0.25");
		// The hit cross shows at full alpha on a hit and is hidden again within 0.25 s.
		Assert.Equal(0, cross.color.a);
		Assert.True(Game.Get<AudioSource>("hirt_effect").isPlaying);
		Assert.NotEqual(0.3f, hirt.color.a);
		Assert.False(Game.Active("blood"));
		// The electro line's third point has jittered.
		Assert.NotEqual(before.ToString(), line.points[2].ToString());
		Assert.Equal(new Vector3(0, 50, 0).ToString(), sky.position.ToString());
		Assert.True(Game.Active("smoke"));
		Game.Do("wait 1");
		// The smoke removes itself within a second.
		Assert.False(Game.Active("smoke"));
		// With the enemy moved aside and a wall put in front, the shot hits nothing and the cross
		// stays hidden.
		Game.Obj("Canibal_II").transform.position = new Vector3(100, 0, 40);
		Game.Obj("wall").transform.position = new Vector3(0, 4, 40);
		Game.Do("wait 0.05", "hold shoot_button 0.05");
		Assert.Equal(0, cross.color.a);
	}

	[Fact]
	public void Camera_trigger_tells_when_it_touches_and_leaves_something()
	{
		Game.Level(2);
		// An enemy spawned behind the player at z −12 is inside the camera trigger and is logged
		// as staying. Destroying it logs an exit.
		GameObject enemy = Spawn("Canibal_II", 0, -12);
		Assert.Contains("Collicion Camera stay", Game.Do("wait 0.05"));
		Object.Destroy(enemy);
		Assert.Contains("Collicion Camera exit", Game.Do("wait 0.05"));
	}

	[Fact]
	public void Lineika_prints_the_distance_to_the_player_each_frame()
	{
		Game.Level(5);
		string printed = Game.Do("wait 0.05");
		// At 1/60 s per step, 0.05 s is three frames, so the same distance is printed three times.
		Assert.Equal(3, printed.Split('\n').Count(l => l.Trim() == "50.039986"));
	}
}
