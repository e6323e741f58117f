// The mission manager and its missions.
using UnityEngine;
using Xunit;
using static Game;

public class MissionTests
{
	/// <summary>
	/// Pulls the joystick 100 px down from (100, 300) for 1.5 s, walking the player backwards
	/// through the mission's objects.
	/// </summary>
	const string WalkBack = "drag 100 300 0 -100 1.5";

	[Fact]
	public void Collect_mission_counts_down_what_the_player_picks_up_and_wins()
	{
		Game.Level(3, false);
		Assert.Equal("help_collect", Game.Get<GUITexture>("window_help/window").texture.name);
		Assert.Equal("3", Game.Get<GUIText>("collect/nums").text);
		// A 0.7 s walk picks up one of the three items, and the longer walk picks up the rest.
		Game.Do("tap next_help_button", "drag 100 300 0 -100 0.7");
		Assert.Equal("2", Game.Get<GUIText>("collect/nums").text);
		Game.Do(WalkBack, "wait 1");
		Assert.Equal("0", Game.Get<GUIText>("collect/nums").text);
		Assert.False(Game.Active("collect/box"));
		Assert.True(Game.Active("window_win"));
	}

	[Fact]
	public void Kills_mission_counts_down_the_kills_still_needed_and_wins_at_none()
	{
		Game.Level(2);
		Assert.Equal("10", Game.Get<GUIText>("kills/nums").text);
		// The counter shows 10 minus the kills, so nine kills leave 1 and give no win.
		for (int i = 0; i < 9; i++) Manager().SendMessage("IamHere", Vector3.zero, SendMessageOptions.RequireReceiver);
		Assert.Equal("1", Game.Get<GUIText>("kills/nums").text);
		Assert.False(Game.Active("window_win"));
		Manager().SendMessage("IamHere", Vector3.zero, SendMessageOptions.RequireReceiver);
		// The win window appears within 1.1 s of the tenth kill.
		Game.Do("wait 1.1");
		Assert.Equal("0", Game.Get<GUIText>("kills/nums").text);
		Assert.True(Game.Active("window_win"));
	}

	[Fact]
	public void Kill_some_bar_shows_the_runners_distance_and_losing_him_loses_the_level()
	{
		Game.Level(7);
		Game.Do("wait 8");
		// The bar width xs is 0.024 times the runner's distance, so a distance of 57 gives 1.368.
		Assert.Equal(0.24f * Game.Get<kill_some>("kill_some").dist * 0.1f, Game.Get<GUICorrection_for_bars>("kill_some/bar").xs, 3);
		Assert.InRange(Game.Get<kill_some>("kill_some").dist, 55, 60);
		// Walking back for 9 s lets the runner escape, which is a loss with no reanimate offer.
		Game.Do("drag 100 300 0 -100 9", "wait 1.5");
		Assert.True(Game.Active("window_lose"));
		Assert.False(Game.Active("window_lose/reanimate"));
	}

	[Fact]
	public void Repair_going_and_waiting_missions_are_won_by_reaching_their_objects()
	{
		foreach (int level in new[] { 4, 5, 6 })
		{
			Game.Level(level);
			// A 0.2 s walk is too short to reach the objects in any of the three levels.
			Game.Do("drag 100 300 0 -100 0.2");
			Assert.False(Game.Active("window_win"));
			Game.Do(WalkBack, "wait 1.1");
			Assert.True(Game.Active("window_win"), "level " + level);
		}
	}
}
