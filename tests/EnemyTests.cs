// The four cannibals, their hit zones and the spawner.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class EnemyTests
{
	/// <summary>
	/// World distance from the component's object to the hero, used for reach checks such as 10 to
	/// 16 units.
	/// </summary>
	static float ToPlayer(Component c) { return Vector3.Distance(c.transform.position, Hero().transform.position); }
	/// <summary>
	/// The hero counts as hurt once either the shield indicator or the health reads below 100.
	/// </summary>
	static bool Hurt() { return Hero().sheeld_ind < 100 || Hero().health < 100; }

	/// <summary>
	/// Sends with RequireReceiver, so the message must reach a method on the hit zone object
	/// itself.
	/// </summary>
	static void Send(GameObject g, string message, object value) { g.SendMessage(message, value, SendMessageOptions.RequireReceiver); }

	/// <summary>
	/// After 9 seconds on level 2 the cannibal must stand 10 to 16 units from the hero with the
	/// hero hurt; one second of shooting must kill it, count one kill and free its ragdoll
	/// colliders, and 6.1 more seconds later it compares equal to null as a destroyed object.
	/// </summary>
	[Fact]
	public void Canibal_runs_at_the_player_strikes_in_reach_and_falls_to_shots()
	{
		Game.Level(2);
		var c = Game.Get<Canibal_II>("Canibal_II");
		Game.Do("wait 9");
		Assert.InRange(ToPlayer(c), 10, 16);
		Assert.True(Hurt());
		Assert.Contains("777777777", Game.Do("hold shoot_button 1"));
		Assert.True(c.dead);
		Assert.Equal(1, Manager().kills);
		Assert.All(c.ragdoll_colliders, r => Assert.False(r.isKinematic));
		Game.Do("wait 6.1");
		Assert.True(c == null);
	}

	[Fact]
	public void Canibal_waiting_for_the_player_starts_when_it_sees_him_and_throws_one_time_in_five()
	{
		Game.Level(2);
		// Set on the prefab, so every copy spawned below starts with it, as Instantiate clones the
		// fields.
		Prefab<Canibal_II>("Canibal_II").wait_player = true;
		GameObject hidden = Spawn("Canibal_II", 60, 60), seen = Spawn("Canibal_II", 20, 80);
		Game.Do("wait 3");
		// Compared as strings to one decimal, so the hidden one must not have moved at all in 3
		// seconds, while the seen one, spawned at z 80, must have come below z 70.
		Assert.Equal(new Vector3(60, 0, 60).ToString(), hidden.transform.position.ToString());
		Assert.True(seen.transform.position.z < 70);
		GameObject[] copies = Enumerable.Range(0, 50).Select(i => Spawn("Canibal_II", 100 + i, 200)).ToArray();
		// With one copy in five throwing, 50 copies give 10 on average; the range 3 to 20 allows
		// for the random draw.
		Assert.InRange(copies.Count(e => e.GetComponent<Canibal_II>().trow), 3, 20);
		// Removed so only the level's own cannibal is left to throw.
		foreach (GameObject e in copies) Object.Destroy(e);
		var c = Game.Get<Canibal_II>("Canibal_II");
		c.trow = true;
		Assert.Contains("I CAN TROW", Game.Do("wait 9"));
		Assert.Contains(Engine.objects, g => g.name == "rock(Clone)");
	}

	[Fact]
	public void Canibal_paused_in_a_throw_throws_and_fights_on_after_play()
	{
		Game.Level(2);
		var c = Game.Get<Canibal_II>("Canibal_II");
		c.trow = true;
		// Polls in 0.1 second steps, for at most 10 seconds, until the throw message is printed.
		for (int i = 0; i < 100 && !Game.Do("wait 0.1").Contains("I CAN TROW"); i++) { }
		Game.Do("tap pause_button", "wait 2", "tap window_pause/continue", "wait 2");
		Assert.Contains(Engine.objects, g => g.name == "rock(Clone)");
		// Shield and health are summed so that damage to either counts as the fight going on.
		float left = Hero().sheeld_ind + Hero().health;
		Game.Do("wait 3");
		Assert.True(Hero().sheeld_ind + Hero().health < left);
	}

	[Fact]
	public void Canibal_on_fire_runs_off_and_dies_and_plasma_leaves_a_skeleton()
	{
		Game.Level(2);
		GameObject burning = Spawn("Canibal_II", 0, 20), melted = Spawn("Canibal_II", 10, 20);
		// Fire is sent to a bone, so the hit zone there must pass it on to its enemy.
		Send(burning.transform.Find("bone3").gameObject, "StartFire", 10);
		Game.Do("wait 0.2");
		Assert.NotNull(burning.transform.Find("fire(Clone)"));
		Vector3 start = burning.transform.position;
		Game.Do("wait 1");
		// The burning cannibal must cover more than 5 units in one second, and be dead 2.5 seconds
		// later.
		Assert.True(Vector3.Distance(burning.transform.position, start) > 5);
		Game.Do("wait 2.5");
		Assert.True(burning.GetComponent<Canibal_II>().dead);
		Send(melted.transform.Find("bone3").gameObject, "StartPlazma", 10);
		Game.Do("wait 0.2");
		// Plasma must remove the cannibal within 0.2 seconds and leave an active skeleton copy.
		Assert.True(melted == null);
		Assert.Contains(Engine.objects, g => g.name == "skeleton(Clone)" && g.activeInHierarchy);
	}

	[Fact]
	public void Paused_enemies_stand_still_and_one_ahead_shows_its_direction_indicator()
	{
		Game.Level(2);
		// One enemy far ahead at z 200 and one behind at z -50.
		var c = Spawn("Canibal_II", 0, 200).GetComponent<Canibal_II>();
		Spawn("Canibal_II", 0, -50);
		Game.Do("wait 6", "tap pause_button");
		Vector3 at = c.transform.position;
		Game.Do("wait 1");
		Assert.Equal(at.ToString(), c.transform.position.ToString());
		// Cleared so the assertion sees only a texture drawn after play resumes.
		GUI.lastTexture = null;
		Game.Do("tap window_pause/continue", "wait 0.1");
		Assert.Equal("enemy_indicator", GUI.lastTexture.name);
	}

	[Fact]
	public void Runner_reaches_its_point_then_chases_the_player_and_tells_kill_some_of_its_death()
	{
		Game.Level(7);
		var r = Game.Get<Canibal_II_Runer>("enemy_runer");
		Game.Do("wait 8");
		// After 8 seconds the runner must be between z 284 and 300 and still heading for its
		// point.
		Assert.InRange(r.transform.position.z, 284, 300);
		Assert.Equal("going_to_point", r.state);
		Game.Do("drag 100 100 0 100 5");
		Assert.Equal("end_point", r.state);
		Game.Do("wait 4");
		Assert.True(ToPlayer(r) < 16);
		Assert.True(Hurt());
		// 200 damage through a bone kills the runner, and the printed output must then contain the
		// kill message.
		Send(r.transform.Find("bone2").gameObject, "AddDemage", 200);
		Assert.Contains("Kill_Some_Win", Game.Do("wait 0.2"));
	}

	[Fact]
	public void Runner_paused_in_a_throw_fights_on_after_play()
	{
		Game.Level(7);
		var r = Game.Get<Canibal_II_Runer>("enemy_runer");
		r.trow = true;
		Game.Do("wait 8");
		Hero().transform.position = new Vector3(0, 2, 220);
		// Waits in 0.1 second steps, for at most 5 seconds, until the runner clears its throw
		// flag.
		for (int i = 0; i < 50 && r.trow; i++) Game.Do("wait 0.1");
		// Paused before the rock leaves, then again before the runner sets off.
		Game.Do("tap pause_button", "wait 2", "tap window_pause/continue", "wait 0.4", "tap pause_button");
		// Taken while paused; after 2 more seconds the position must read the same to one decimal.
		Vector3 at = r.transform.position;
		Game.Do("wait 2");
		Assert.Equal(at.ToString(), r.transform.position.ToString());
		Game.Do("tap window_pause/continue");
		float left = Hero().sheeld_ind + Hero().health;
		Game.Do("wait 5");
		Assert.True(ToPlayer(r) < 16);
		Assert.True(Hero().sheeld_ind + Hero().health < left);
	}

	[Fact]
	public void Bowl_canibal_runs_in_and_strikes_and_burns()
	{
		Game.Level(2);
		GameObject bowl = Spawn("Canibal_II_bowl", 0, 30);
		Game.Do("wait 7");
		// After 7 seconds the bowl cannibal, spawned 30 units ahead, must be within 16 units of
		// the hero and have hurt him.
		Assert.True(ToPlayer(bowl.transform) < 16);
		Assert.True(Hurt());
		Send(bowl.transform.Find("bone1").gameObject, "StartFire", 10);
		Game.Do("wait 3.5");
		Assert.True(bowl.GetComponent<Canibal_II_bowl>().dead);
	}

	[Fact]
	public void Fat_canibal_walks_in_to_attack_and_stands_as_bait_that_others_follow()
	{
		Game.Level(2);
		GameObject fat = Spawn("Canibal_II_fat", 0, 30), bait = Spawn("Canibal_II_fat", 30, 60);
		Game.Do("wait 1.5");
		// A stopped fat cannibal must retag itself as meat, the bait the follower is then told to
		// target.
		Send(bait, "Stop", null);
		Assert.Equal("meat", bait.tag);
		GameObject follower = Spawn("Canibal_II_fat", -60, 60);
		follower.SendMessage("UpdateTarget", SendMessageOptions.RequireReceiver);
		Vector3 at = bait.transform.position;
		Game.Do("wait 10");
		Assert.True(ToPlayer(fat.transform) < 17);
		Assert.True(Hurt());
		Assert.Equal(at.ToString(), bait.transform.position.ToString());
		// After 10 seconds the bait must not have moved, and the follower must be within 17 units
		// of it while staying more than 40 from the hero.
		Assert.True(Vector3.Distance(follower.transform.position, at) < 17);
		Assert.True(ToPlayer(follower.transform) > 40);
	}

	[Fact]
	public void Hit_zones_pass_body_head_and_electro_damage_to_their_enemy()
	{
		Game.Level(2);
		GameObject a = Spawn("Canibal_II", 0, 20), b = Spawn("Canibal_II", 10, 20);
		// 100 damage to one cannibal's bone9 must count as a headshot and a kill.
		Send(a.transform.Find("bone9").gameObject, "AddDemage", 100);
		Send(b.transform.Find("bone4").gameObject, "ElectroShook", 60);
		Game.Do("wait 0.2");
		Assert.Equal(1, Manager().headshots);
		Assert.Equal(1, Manager().kills);
		// An electro hit of 60 must leave the other at 40 health with animation index 6; a further
		// 40 of plain damage through bone4 then kills it, so kills rise to 2 while headshots stay
		// at 1.
		Assert.Equal(40, b.GetComponent<Canibal_II>().health);
		Assert.Equal(6, b.GetComponent<Canibal_II>().index_anim);
		Send(b.transform.Find("bone4").gameObject, "AddDemage", 40);
		Game.Do("wait 0.2");
		Assert.Equal(1, Manager().headshots);
		Assert.Equal(2, Manager().kills);
	}

	[Fact]
	public void Spawner_keeps_its_count_out_of_the_players_sight_and_pauses()
	{
		Game.Level(2);
		Game.Do("wait 8");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy_man");
		// After 8 seconds exactly three active enemies tagged enemy_man exist, and no spawned copy
		// may stand at x 0.
		Assert.Equal(3, enemies.Length);
		Assert.DoesNotContain(enemies, e => e.name == "Canibal_II(Clone)" && e.transform.position.x == 0);
		var spawner = Game.Get<enemy_instantiater>("instantiater");
		// Pausing for 2 seconds must set the flag, which must be clear again 0.1 seconds after
		// that time is up.
		spawner.SendMessage("Pause", 2f, SendMessageOptions.RequireReceiver);
		Assert.True(spawner.pause);
		Game.Do("wait 2.1");
		Assert.False(spawner.pause);
	}

	[Fact]
	public void Spawner_spawns_where_its_ray_to_the_player_meets_nothing()
	{
		Game.Level(2);
		int before = Clones();
		// Moving the hero far behind the level must let the spawner place at least one more copy
		// within 4.5 seconds.
		Hero().transform.position = new Vector3(0, 2, -2000);
		Game.Do("wait 4.5");
		Assert.True(Clones() > before);
	}

	/// <summary>
	/// Counts active enemy_man objects made by Instantiate, whose names end in (Clone).
	/// </summary>
	static int Clones() { return GameObject.FindGameObjectsWithTag("enemy_man").Count(e => e.name.EndsWith("(Clone)")); }

	[Fact]
	public void Spawner_grows_the_enemy_set_with_the_level_and_sends_throwers_on_a_throwing_level()
	{
		// Level 6 reached with the saved Level pref at 30; with 12 enemies and waves every 0.1
		// seconds, the spawned copies must include a fat cannibal, every spawned Canibal_II must
		// be set to only throw, and a rock must appear within 6 more seconds.
		Game.Level(6, true, "Level", 30);
		var spawner = Game.Get<enemy_instantiater>("instantiater");
		spawner.enemy_count = 12;
		spawner.wave_time = 0.1f;
		Game.Do("wait 3");
		GameObject[] spawned = GameObject.FindGameObjectsWithTag("enemy_man").Where(e => e.name.EndsWith("(Clone)")).ToArray();
		Assert.Contains(spawned, e => e.GetComponent<Canibal_II_fat>() != null);
		Assert.All(spawned.Select(e => e.GetComponent<Canibal_II>()).Where(c => c != null), c => Assert.True(c.only_trow));
		Game.Do("wait 6");
		Assert.Contains(Engine.objects, g => g.name == "rock(Clone)");
	}
}
