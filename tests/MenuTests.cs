// Boot, device check, main menu, episode map, fuel and shop.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Returns every mission_map under an episode object, in child order. Index 0 plays level 2 and
	/// index 1 plays level 3.
	/// </summary>
	static mission_map[] Missions(string episode) { return Game.Obj(episode).GetComponentsInChildren<mission_map>(); }
	static menu_map Map() { return Game.Get<menu_map>("Main Camera"); }
	/// <summary>
	/// A mission's state is read from its material name: open, in progress or closed.
	/// </summary>
	static string Material(mission_map m) { return m.renderer.material.name; }

	[Fact]
	public void Boot_scene_loads_the_main_menu()
	{
		// Scene 8 hands over to the menu scene 1 within 0.1 s.
		Game.Start(8);
		Game.Do("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Game.Active("splash/enter"));
	}

	[Fact]
	public void Device_check_passes_a_fast_device_and_the_next_start_skips_it()
	{
		// The temp file is given as PLAYERPREFS so the second start below can find what the first
		// one saved. The finally clears the variable and deletes the file, so no other test sees
		// these preferences.
		string file = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("PLAYERPREFS", file);
		try
		{
			Game.Start(0);
			// After 5.2 s the measured rate is logged at about 60, and the check scene stays for 2
			// s more before the menu loads.
			Assert.Matches("Center Float Is (59.9|60)", Game.Do("wait 5.2"));
			Assert.Equal(0, Application.loadedLevel);
			Game.Do("wait 2");
			Assert.Equal(1, Application.loadedLevel);
			Engine.Reset(1);
			// Started again with the stored preferences, scene 0 moves to the menu within 0.05 s.
			Program.Start(0);
			Game.Do("wait 0.05");
			Assert.Equal(1, Application.loadedLevel);
		}
		finally { Environment.SetEnvironmentVariable("PLAYERPREFS", null); File.Delete(file); }
	}

	[Fact]
	public void Device_check_on_a_slow_device_shows_not_supported_with_quit_and_yes()
	{
		Game.Start(0);
		// At 20 frames per second the check fails, shows not_supported and saves support as 1. Yes
		// still goes on to the menu, while quit sets the engine's quit flag.
		Game.Do("fps 20", "wait 5.5");
		Assert.Equal("not_supported", Game.Get<GUITexture>("fpstest").texture.name);
		Assert.Equal(1, PlayerPrefs.GetInt("support"));
		Game.Do("tap yes");
		Assert.Equal(1, Application.loadedLevel);
		Game.Start(0);
		Game.Do("fps 20", "wait 5.5", "tap quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Main_menu_enters_the_picker_and_plays_the_picked_level()
	{
		Game.Start(8);
		Game.Do("wait 0.2");
		GUITexture enter = Game.Get<GUITexture>("splash/enter");
		// The enter button's alpha differs between two samples taken 0.2 s apart, so it is
		// animating.
		float alpha = enter.color.a;
		Game.Do("wait 0.2");
		Assert.NotEqual(alpha, enter.color.a);
		Game.Do("tap enter", "wait 4");
		Assert.False(Game.Active("splash/enter"));
		// The picker starts on level 2 and each right arrow steps one level, so two steps show
		// level 4.
		Game.Do("tap arrow_right", "tap arrow_right");
		Assert.Equal("level4", Game.Get<GUITexture>("levels/level1").texture.name);
		Game.Do("tap play", "wait 2");
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void Level_picker_wraps_round_and_escape_goes_back_then_quits()
	{
		Game.Start(8);
		Game.Do("wait 0.1", "tap enter", "wait 4", "tap arrow_left");
		// Levels 2 to 7 form a ring: left from level 2 wraps to 7, and right from 7 wraps back to
		// 2.
		Assert.Equal("level7", Game.Get<GUITexture>("levels/level1").texture.name);
		Game.Do("tap arrow_right");
		Assert.Equal("level2", Game.Get<GUITexture>("levels/level1").texture.name);
		// Escape held over two frames goes back once and does not quit.
		Engine.keys.Add(KeyCode.Escape);
		Engine.Step(1 / 60f);
		Engine.Step(1 / 60f);
		Engine.keys.Clear();
		Assert.True(Game.Active("splash/enter"));
		Assert.False(Engine.quit);
		// A fresh Escape press on the splash screen quits.
		Game.Do("wait 0.1", "key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Episode_map_shows_the_saved_progress_and_plays_a_mission()
	{
		// With episode 0 and mission 1 saved, the earlier mission is open, the saved one is in
		// progress and the later one is closed. The map camera starts at x −15.
		Game.Start(8, "Episode", 0, "Mission", 1);
		Game.Do("wait 1");
		mission_map[] missions = Missions("episode1");
		Assert.Equal(new[] { "mission_open", "mission_in_progress", "mission_closed" }, missions.Select(Material));
		Assert.Equal(-15, Map().transform.position.x);
		// Tapping mission 1 opens its window with the level 3 screen, and play loads scene 3.
		Game.Do(Game.TapAt(missions[1].transform.position));
		Assert.Contains("texture mission_window/screen: mission_level3", Game.Screen());
		Game.Do("tap mission_window/play_button", "wait 1");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void A_closed_mission_shows_the_locked_screen_and_its_play_does_nothing()
	{
		Game.Start(8);
		Game.Do("wait 1");
		// Without saved progress the third mission is closed. Its window shows locked, and play
		// leaves the menu scene loaded.
		Game.Do(Game.TapAt(Missions("episode1")[2].transform.position));
		Assert.True(Game.Active("mission_window/screen_closed"));
		Assert.Equal("locked", Game.Get<GUITexture>("mission_window/play_button").texture.name);
		Game.Do("tap mission_window/play_button", "wait 1");
		Assert.Equal(1, Application.loadedLevel);
		Game.Do("tap mission_window/close_button");
		Assert.False(Game.Active("mission_window"));
	}

	[Fact]
	public void Dragging_scrolls_within_bounds_and_a_tapped_episode_is_selected()
	{
		Game.Start(8, "Episode", 1);
		Game.Do("wait 1");
		// A saved episode of 1 moves the map camera to x 20.
		Assert.Equal(20, Map().transform.position.x);
		// After the drag, the tap at (400, 240) selects the episode under it. Every episode1
		// mission is then open, and the third one, closed by default, takes taps.
		Game.Do("drag 100 240 2100 0 1", "tap 400 240", "wait 1");
		Assert.All(Missions("episode1"), m => Assert.Equal("mission_open", Material(m)));
		Assert.True(Missions("episode1")[2].collider.enabled);
		// An oversized diagonal drag is clamped at the map bounds, ending at (−25, 30, −10).
		Game.Do("drag 100 100 5000 5000 1");
		Assert.Equal(new Vector3(-25, 30, -10).ToString(), Map().transform.position.ToString());
	}

	[Fact]
	public void Playing_spends_one_fuel_saves_the_refill_time_and_loads_the_level()
	{
		// Near the end of an hour, so that the refill time falls in the next.
		Game.Clock(57);
		try
		{
			Game.Start(8);
			Game.Do("wait 1");
			// A fresh start has a full tank of 10, drawn as fuel10.
			Assert.Equal("fuel10", Game.Get<GUITexture>("GUI/fuel").texture.name);
			Game.Do(Game.TapAt(Missions("episode1")[0].transform.position), "tap mission_window/play_button", "wait 1");
			Assert.Equal(2, Application.loadedLevel);
			// Playing costs one fuel and saves a refill time five minutes ahead, hence 4.9 to 5
			// minutes from now.
			Assert.Equal(9, PlayerPrefs.GetInt("Fuel"));
			Assert.InRange((SavedRefill() - DateTime.Now).TotalMinutes, 4.9, 5);

			// A refill due a minute ago: one more fuel, and the next five minutes after it.
			DateTime due = DateTime.Now.AddMinutes(-1);
			Game.Start(8, "Fuel", 5, "Year", due.Year, "Month", due.Month, "Day", due.Day, "Hour", due.Hour, "Minute", due.Minute, "Second", due.Second);
			Game.Do("wait 1");
			Assert.Equal("fuel6", Game.Get<GUITexture>("GUI/fuel").texture.name);
			Game.Do(Game.TapAt(Missions("episode1")[0].transform.position), "tap mission_window/play_button", "wait 1");
			Assert.Equal(5, PlayerPrefs.GetInt("Fuel"));
			// The missed refill was due at −1 minute, so the next one falls at −1 + 5 = 4 minutes
			// from now.
			Assert.InRange((SavedRefill() - DateTime.Now).TotalMinutes, 3.9, 4);
		}
		finally { Game.Clock(-1); }
	}

	static DateTime SavedRefill()
	{
		// Rebuilds the saved refill time from six separate integer preferences. The DateTime
		// constructor throws if any part is out of range, such as a month of 0 when nothing was
		// saved.
		return new DateTime(PlayerPrefs.GetInt("Year"), PlayerPrefs.GetInt("Month"), PlayerPrefs.GetInt("Day"), PlayerPrefs.GetInt("Hour"), PlayerPrefs.GetInt("Minute"), PlayerPrefs.GetInt("Second"));
	}

	[Fact]
	public void Fuel_refills_by_the_saved_time_and_an_empty_tank_opens_the_no_fuel_window()
	{
		DateTime next = DateTime.Now.AddYears(1);
		// An empty tank with the refill a year away refuses to play. The no-fuel window shows a
		// minutes : seconds countdown whose pattern allows negative parts.
		Game.Start(8, "Fuel", 0, "Year", next.Year, "Month", next.Month, "Day", next.Day, "Hour", next.Hour, "Minute", next.Minute);
		Game.Do("wait 1");
		Game.Do(Game.TapAt(Missions("episode1")[0].transform.position), "tap mission_window/play_button", "wait 1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("fuel0", Game.Get<GUITexture>("GUI/fuel").texture.name);
		Assert.Matches("^-?[0-9]+ : -?[0-9]+$", Game.Get<GUIText>("window_notfuel/time").text);
		// A full tank costs 2 gold. With 1 gold the no-gold window opens, and with 2 the tank
		// fills and gold drops to 0.
		Map().gold = 1;
		Game.Do("tap full_tank");
		Assert.True(Game.Active("window_nogold"));
		Game.Do("tap window_nogold/close_button");
		Assert.False(Game.Active("window_nogold"));
		Map().gold = 2;
		Game.Do("tap full_tank", "tap window_notfuel/close_button");
		Assert.False(Game.Active("window_notfuel"));
		Assert.Equal("fuel10", Game.Get<GUITexture>("GUI/fuel").texture.name);
		Assert.Equal(0, Map().gold);

		// A refill time long past fills the tank straight to 10, not by one as in the case that
		// was due a minute ago.
		Game.Start(8, "Fuel", 5, "Year", 2000);
		Game.Do("wait 0.5");
		Assert.Equal("fuel10", Game.Get<GUITexture>("GUI/fuel").texture.name);
	}

	[Fact]
	public void Shop_sells_a_weapon_for_baks_and_equips_it_to_a_slot()
	{
		Game.Start(8);
		Game.Do("wait 1", "tap shop", "tap weapons_button");
		// The first weapon costs 0 and offers take instead of buy.
		Assert.Equal("0", Game.Get<GUIText>("window_shop/cost").text);
		Assert.Equal("take", Game.Get<GUITexture>("bay_button").texture.name);
		// Dragging the list 90 px left shows the next weapon at 300 baks. Buying it leaves 200, so
		// the balance was 500, and marks weapon1 as owned.
		Game.Do("drag 600 240 -90 0 0.5", "wait 1");
		Assert.Equal("300", Game.Get<GUIText>("window_shop/cost").text);
		Assert.Equal("baks", Game.Get<GUITexture>("money_ico").texture.name);
		Game.Do("tap bay_button");
		Assert.Equal(200, Map().baks);
		Assert.Equal(1, PlayerPrefs.GetInt("weapon1"));
		// Equipping to slot 2 saves weapon 1 there and puts the shotgun in the manager's second
		// slot.
		Game.Do("tap equpe", "tap slot_2");
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon_slot_2"));
		Assert.Equal("shotgun", Game.Get<gamemanager>("game_manager").weapon_equpe[1].name);
	}

	[Fact]
	public void Shop_windows_for_too_few_baks_or_gold_close_back_to_the_shop()
	{
		Game.Start(8);
		// A 180 px drag reaches a weapon at 900 baks, more than the 500 held, so the no-money
		// window opens.
		Game.Do("wait 1", "tap shop", "tap weapons_button", "drag 600 240 -180 0 0.5", "wait 1", "tap bay_button");
		Assert.Equal("900", Game.Get<GUIText>("window_shop/cost").text);
		Assert.True(Game.Active("window_nomoney"));
		// The next item is priced in gold, and the no-gold window opens instead.
		Game.Do("tap window_nomoney/close_button", "drag 600 240 -180 0 0.5", "wait 1", "tap bay_button");
		Assert.False(Game.Active("window_nomoney"));
		Assert.Equal("gold", Game.Get<GUITexture>("money_ico").texture.name);
		Assert.True(Game.Active("window_nogold"));
		// Buying a powerup leaves 990 gold, saves perc0 as 1 and shows 1 in the first perk count.
		Game.Do("tap window_nogold/close_button", "tap powerups_button", "tap bay_button");
		Assert.Equal(990, Map().gold);
		Assert.Equal(1, PlayerPrefs.GetInt("perc0"));
		Assert.Equal("1", Map().percs_sum[0].text);
		Game.Do("tap money_button");
		Assert.True(Game.Active("window_shop/money") && !Game.Active("window_shop/percs"));
		Game.Do("tap map_button");
		Assert.False(Game.Active("window_shop"));
	}

	[Fact]
	public void The_map_hands_the_saved_slots_to_the_game_manager()
	{
		Game.Start(8, "Weapon_slot_1", 2, "Weapon_slot_2", 3, "Weapon_slot_3", 4);
		Game.Do("wait 0.1");
		// Saved slot numbers 2, 3 and 4 map to rifle, plasma_gun and electro_gun. As the shop case
		// shows, 1 is the shotgun.
		Assert.Equal(new[] { "rifle", "plasma_gun", "electro_gun" }, Game.Get<gamemanager>("game_manager").weapon_equpe.Select(w => w.name));
	}
}
