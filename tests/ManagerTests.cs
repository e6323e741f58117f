// The game manager's level start, kill tally, win, lose and pause.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class ManagerTests
{
	/// <summary>
	/// Sends with DontRequireReceiver, so a path whose object has no handler for the message passes
	/// silently, unlike the RequireReceiver sends elsewhere in these tests.
	/// </summary>
	static void Send(string path, string message, object value) { Game.Obj(path).SendMessage(message, value, SendMessageOptions.DontRequireReceiver); }

	[Fact]
	public void A_level_starts_with_slots_perks_and_sensitivity_paused_behind_its_help()
	{
		// Only slot 2 is set, to weapon 1, so the slot row reads pistol, shotgun, pistol. Perks 0,
		// 2 and 3, each set to one, go with the kill-all, god and end-level buttons checked below.
		// A "sec" of 0.3 becomes the hero's sensitivity.
		Game.Level(3, false, "Weapon_slot_2", 1, "sec", 0.3f, "perc0", 1, "perc2", 1, "perc3", 1);
		Assert.Equal("help_collect", Game.Get<GUITexture>("window_help/window").texture.name);
		Assert.True(Game.Active("pause_button"));
		// The hero and the enemy both stay paused behind the help window, and tapping next
		// releases both.
		Assert.True(Hero().pause);
		Assert.True(Game.Get<Canibal_II>("Canibal_II").pause);
		Assert.Equal(new[] { "pistol_slot", "shotgun_slot", "pistol_slot" }, Hero().weapons_gui.Select(g => g.texture.name));
		Assert.True(Game.Active("GUI/killall_gui") && Game.Active("GUI/god_gui") && Game.Active("GUI/endlevel_gui"));
		Assert.Equal(0.3f, Hero().secvensety);
		Game.Do("tap next_help_button");
		Assert.False(Game.Active("window_help"));
		Assert.False(Hero().pause);
		Assert.False(Game.Get<Canibal_II>("Canibal_II").pause);
	}

	[Fact]
	public void A_kill_is_counted_and_told_to_the_kills_counter()
	{
		Game.Level(2);
		Game.Do("hold shoot_button 1.5", "wait 0.5");
		// Holding fire for 1.5 s kills the enemy in view. Level 2 needs ten kills and the counter
		// shows those still needed, so 10 − 1 = 9.
		Assert.Equal(1, Manager().kills);
		Assert.Equal("9", Game.Get<GUIText>("kills/nums").text);
	}

	[Fact]
	public void Kills_count_headshots_drop_money_about_one_in_five_and_a_weapon_after_twenty_five()
	{
		Game.Level(2);
		// Fifty headshot reports at one point, each of which is counted both as a kill and as a
		// headshot.
		for (int i = 0; i < 50; i++) Manager().SendMessage("IamHereHeadshoot", new Vector3(0, 0, 40), SendMessageOptions.RequireReceiver);
		Game.Do("wait 0.1");
		Assert.Equal(50, Manager().kills);
		Assert.Equal(50, Manager().headshots);
		// Level 2 already holds one money(Clone) before any kill, so it is subtracted. At about
		// one in five, 50 kills give near 10 coins, and the range 3 to 20 allows for chance.
		int coins = Engine.objects.Count(g => g.name == "money(Clone)") - 1;
		Assert.InRange(coins, 3, 20);
		// Exactly one weapon pickup lies at the kill point, so fifty kills drop one weapon, not
		// two.
		Assert.Single(Engine.objects, g => g.name == "weapon_pickup(Clone)" && g.transform.position.z == 40);
		// Past the ten kills needed, the counter stops at 0 instead of going negative.
		Assert.Equal("0", Game.Get<GUIText>("kills/nums").text);
	}

	[Fact]
	public void Enemies_dying_together_raise_double_and_multi_kill_popups_in_any_mission()
	{
		// Level 3 is the collect mission, yet the kill popups still appear.
		Game.Level(3);
		// Two kills in the same frame make a double kill, and three more make a multi kill.
		Manager().SendMessage("IamHere", new Vector3(0, 0, 40), SendMessageOptions.RequireReceiver);
		Manager().SendMessage("IamHere", new Vector3(0, 0, 40), SendMessageOptions.RequireReceiver);
		Game.Do("wait 0.05");
		Assert.True(Game.Active("double_kill(Clone)"));
		for (int i = 0; i < 3; i++) Manager().SendMessage("IamHere", new Vector3(0, 0, 40), SendMessageOptions.RequireReceiver);
		Game.Do("wait 0.05");
		Assert.True(Game.Active("multi_kill(Clone)"));
		// Both popups remove themselves within 1.2 s.
		Game.Do("wait 1.2");
		Assert.False(Game.Active("double_kill(Clone)") || Game.Active("multi_kill(Clone)"));
	}

	[Fact]
	public void Win_window_animates_this_levels_lines_on_every_win_and_replays_or_continues()
	{
		// Setting perc2 to 2 gives two uses of the end-level button, one for each of the two wins
		// below.
		Game.Level(4, true, "perc2", 2);
		Game.Do("hold shoot_button 1.5", "wait 0.5", "tap endlevel_gui", "wait 1.1");
		Assert.True(Hero().pause);
		// The padding places the count at a fixed column. One kill was made before the level was
		// ended.
		Assert.Equal("KILLS                                       1", Game.Get<GUIText>("window_win/kills").text);
		Game.Do("wait 4.5");
		// After 4.5 s every line of the window has faded fully in.
		Assert.All(Game.Obj("window_win").GetComponentsInChildren<GUIText>(), t => Assert.True(t.color.a > 0.99f));
		Game.Do("tap window_win/replay", "wait 0.6");
		Assert.Equal(4, Application.loadedLevel);
		Assert.True(Game.Active("window_help"));
		// The replayed level counts from zero kills. At 1.05 s into the second win the kills line
		// is still at most half opaque, so the animation starts over instead of keeping its
		// finished state.
		Game.Do("tap next_help_button", "tap endlevel_gui", "wait 1.05");
		GUIText kills = Game.Get<GUIText>("window_win/kills");
		Assert.Equal("KILLS                                       0", kills.text);
		Assert.Equal("TOTAL                                     100", Game.Get<GUIText>("window_win/total").text);
		Assert.InRange(kills.color.a, 0, 0.5f);
		Game.Do("wait 4.5");
		Assert.All(Game.Obj("window_win").GetComponentsInChildren<GUIText>(), t => Assert.True(t.color.a > 0.99f && t.fontSize >= 47));
		Game.Do("tap window_win/continue", "wait 0.5");
		// Continue goes to scene 1, the same menu scene that the boot scene loads.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Lose_window_offers_reanimation_that_needs_a_defibrillator_which_stays_unpaid()
	{
		Game.Level(4);
		// Two hits of 150 exceed the 100 shield plus 100 health, so the player dies.
		Send("Player", "AddDemage", 150);
		Send("Player", "AddDemage", 150);
		Game.Do("wait 1.5");
		Assert.True(Game.Active("window_lose/reanimate"));
		Game.Do("tap reanimate");
		Assert.True(Game.Active("window_buy_defibrillator"));
		// Without a defibrillator, buying leaves the window open and the hero dead.
		Game.Do("tap buy", "wait 0.5");
		Assert.True(Game.Active("window_buy_defibrillator"));
		Assert.True(Hero().dead);
		Game.Do("tap no_thanks");
		Assert.True(Game.Active("window_lose"));
		Game.Do("tap window_lose/replay", "wait 0.5");
		Assert.Equal(4, Application.loadedLevel);
		Assert.False(Hero().dead);
		Game.Do("tap next_help_button");
		Send("Player", "AddDemage", 300);
		Game.Do("wait 1.5");
		// Granting one reanimator makes the same button revive the player and resume play with
		// nothing paused.
		Game.Reanimators(1);
		Game.Do("tap reanimate", "wait 0.6");
		Assert.False(Game.Active("window_lose"));
		Assert.Equal("game", Manager().menu_state);
		Assert.False(Hero().pause || Hero().dead || Game.Get<enemy_instantiater>("instantiater").pause);
	}

	[Fact]
	public void Pause_stops_the_play_and_sets_sensitivity_and_shooting_mode()
	{
		Game.Level(2);
		Game.Do("tap pause_button");
		Assert.True(Game.Active("window_pause"));
		Assert.True(Hero().pause && Game.Get<Canibal_II>("Canibal_II").pause && Game.Get<enemy_instantiater>("instantiater").pause);
		// Extra taps are clamped. Eight taps of max stop at 10 on screen, which is a sensitivity
		// of 1.0. Twelve taps of min stop at 1, which is saved as 0.1, a tenth of the shown
		// number.
		for (int i = 0; i < 8; i++) Game.Do("tap max");
		Assert.Equal("10", Game.Get<GUIText>("secvensety").text);
		Assert.Equal(1f, Hero().secvensety);
		for (int i = 0; i < 12; i++) Game.Do("tap min");
		Assert.Equal("1", Game.Get<GUIText>("secvensety").text);
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("sec"), 3);
		// Auto mode swaps both mode icons and hides the manual shoot button.
		Game.Do("tap auto_shot");
		Assert.Equal("auto_on", Game.Get<GUITexture>("auto_shot").texture.name);
		Assert.Equal("manual_off", Game.Get<GUITexture>("manual_shot").texture.name);
		Assert.False(Game.Active("shoot_button"));
		Game.Do("tap window_pause/continue");
		Assert.False(Hero().pause || Game.Get<Canibal_II>("Canibal_II").pause);
		Game.Do("tap pause_button", "tap window_pause/mainmenu", "wait 0.5");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void The_app_going_to_the_background_pauses_where_the_pause_button_would_and_the_shooting_mode_is_kept()
	{
		Game.Level(2);
		// Auto mode chosen before a replay survives the reload.
		Game.Do("tap pause_button", "tap auto_shot", "tap window_pause/replay", "wait 0.6");
		Assert.False(Game.Active("shoot_button"));
		// While the help window is up, the app going to the background does not open the pause
		// window. Once the help is dismissed, it does open it and pauses the hero.
		Game.Do("pause", "resume");
		Assert.False(Game.Active("window_pause"));
		Game.Do("tap next_help_button", "pause");
		Assert.True(Game.Active("window_pause"));
		Assert.True(Hero().pause);
		// Loading with tupe_control set to auto shows the auto icons when the pause window opens.
		Game.Level(2, true, "tupe_control", "auto");
		Game.Do("tap pause_button");
		Assert.Equal("auto_on", Game.Get<GUITexture>("auto_shot").texture.name);
		Assert.Equal("manual_off", Game.Get<GUITexture>("manual_shot").texture.name);
	}
}
