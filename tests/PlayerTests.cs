// The player's moving, looking, shooting, weapons, perks and damage.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class PlayerTests
{
	/// <summary>
	/// The weapon component under the weapon mount is the one currently in hand.
	/// </summary>
	static weapon Weapon() { return Game.Obj("Player/weapon_position").GetComponentInChildren<weapon>(); }
	/// <summary>
	/// RequireReceiver makes a player without an AddDemage handler an error instead of a silent
	/// no-op.
	/// </summary>
	static void Hit(float demage) { Game.Obj("Player").SendMessage("AddDemage", demage, SendMessageOptions.RequireReceiver); }
	/// <summary>
	/// Counts only enemy-tagged objects that still have an Animator.
	/// </summary>
	static int Enemies() { return GameObject.FindGameObjectsWithTag("enemy_man").Count(e => e.GetComponent<Animator>() != null); }

	[Fact]
	public void Joystick_moves_and_a_right_half_drag_turns_with_the_pitch_held()
	{
		Game.Level(2);
		// The left-half joystick pushed up for 0.5 s moves the player forward by 10 to 20 units.
		Game.Do("drag 100 200 0 100 0.5");
		Assert.InRange(Hero().transform.position.z, 10, 20);
		// A right-half drag turns the player: 200 px across ends at 100 degrees of yaw, kept after
		// release.
		Game.Do("drag 500 240 200 0 0.5", "wait 1");
		Assert.Equal(100, Hero().transform.eulerAngles.y, 0);
		// A 300 px downward drag leaves the pitch at 15 degrees. A 600 px upward drag leaves it at
		// 320, that is −40, and the following second does not change it.
		Game.Do("drag 500 240 0 -300 0.5", "wait 1");
		Assert.Equal(15, Game.Obj("camera_privot").transform.eulerAngles.x, 1);
		Game.Do("drag 500 100 0 600 0.5", "wait 1");
		Assert.Equal(320, Game.Obj("camera_privot").transform.eulerAngles.x, 1);
	}

	[Fact]
	public void Shooting_spends_the_clip_hits_the_aim_and_reloads()
	{
		Game.Level(2);
		// Half a second of fire uses 3 of the 12 rounds and takes the enemy down to 25 health.
		Game.Do("hold shoot_button 0.5");
		Assert.Equal(9, Weapon().bullets);
		Assert.Equal(25, Game.Get<Canibal_II>("Canibal_II").health);
		Game.Do("tap Reload_button", "wait 1.2");
		Assert.Equal(12, Weapon().bullets);
		// Holding fire for 2.6 s empties the clip, which refills by itself after 1.2 s.
		Game.Do("hold shoot_button 2.6");
		Assert.Equal(0, Weapon().bullets);
		Game.Do("wait 1.2");
		Assert.Equal(12, Weapon().bullets);
	}

	[Fact]
	public void Shot_ends_when_its_finger_leaves_the_button_after_a_first_finger_lifted()
	{
		Game.Level(2);
		// Finger 0 holds the joystick and finger 1 the shoot button. After finger 0 lifts, finger
		// 1 is first in the array, and moving it off the button must still stop the flash.
		Touch stick = new Touch { fingerId = 0, position = new Vector2(100, 200) }, shot = new Touch { fingerId = 1, position = new Vector2(700, 100) };
		Fingers(Phase(stick, TouchPhase.Began), Phase(shot, TouchPhase.Began));
		Fingers(Phase(stick, TouchPhase.Ended), Phase(shot, TouchPhase.Stationary));
		Assert.True(Weapon().transform.Find("flash").gameObject.particleEmitter.emit);
		shot.position = new Vector2(600, 300);
		Fingers(Phase(shot, TouchPhase.Moved));
		Assert.False(Weapon().transform.Find("flash").gameObject.particleEmitter.emit);
	}

	/// <summary>
	/// Touch is a struct, so this returns a changed copy and leaves the caller's value as it was.
	/// </summary>
	static Touch Phase(Touch t, TouchPhase phase) { t.phase = phase; return t; }
	/// <summary>
	/// Feeds the touches for exactly one 1/60 s step, then clears them so that later steps see no
	/// fingers.
	/// </summary>
	static void Fingers(params Touch[] touches) { Engine.touches = touches; Engine.Step(1 / 60f); Engine.touches = new Touch[0]; }

	[Fact]
	public void Automatic_shooting_fires_while_the_camera_aims_at_an_enemy()
	{
		Game.Level(2, true, "tupe_control", "auto");
		// With auto control, aiming at the enemy at the start fires within 0.3 s. Turning 300 px
		// away stops the fire, so the round count holds over the next 0.5 s.
		Game.Do("wait 0.3");
		Assert.True(Weapon().bullets < 12);
		Game.Do("drag 500 240 300 0 0.5", "wait 1");
		int left = Weapon().bullets;
		Game.Do("wait 0.5");
		Assert.Equal(left, Weapon().bullets);
	}

	[Fact]
	public void Weapon_buttons_show_the_slots_and_switch_weapon_and_its_animation()
	{
		// Setting slot 3 to 99 hides the third weapon button. Slot 2, the shotgun, is the weapon
		// in hand at the start.
		Game.Level(2, true, "Weapon_slot_1", 0, "Weapon_slot_2", 1, "Weapon_slot_3", 99);
		Assert.False(Game.Active("GUI/3_gun"));
		Assert.Equal("shotgun(Clone)", Weapon().name);
		Assert.True(Hero().GetComponent<Animator>().GetBool("shootgun"));
		Game.Do("tap 1_gun");
		Assert.Equal("pistol(Clone)", Weapon().name);
		Assert.True(Hero().GetComponent<Animator>().GetBool("gun"));
		Assert.False(Hero().GetComponent<Animator>().GetBool("shootgun"));
	}

	[Fact]
	public void Perks_boost_the_weapon_guard_the_player_and_kill_all_around()
	{
		Game.Level(2, true, "perc0", 2, "perc1", 1, "perc3", 1, "perc4", 1);
		Assert.True(Game.Active("sheeld_bar"));
		// Each perk button hides once used. With max power and infinite bullets, 0.3 s of fire
		// kills the enemy and keeps all 12 rounds.
		Game.Do("tap maxpower_gui", "tap infbullets_gui", "tap god_gui");
		Assert.False(Game.Active("maxpower_gui") || Game.Active("infbullets_gui") || Game.Active("god_gui"));
		Game.Do("hold shoot_button 0.3");
		Assert.Equal(12, Weapon().bullets);
		Assert.True(Game.Get<Canibal_II>("Canibal_II").dead);
		// God mode absorbs 500 damage and leaves health unchanged.
		Hit(500);
		Assert.Equal(100, Hero().health);
		Assert.True(Enemies() > 0);
		Game.Do("tap killall_gui", "wait 0.2");
		Assert.Equal(0, Enemies());
		Assert.False(Game.Active("killall_gui"));
		// The kill-all button comes back after 2 s.
		Game.Do("wait 2");
		Assert.True(Game.Active("killall_gui"));
		// Each use spends one from the saved perk counts: perc0 goes from 2 to 1, and perc1 from 1
		// to 0.
		Assert.Equal(1, PlayerPrefs.GetInt("perc0"));
		Assert.Equal(0, PlayerPrefs.GetInt("perc1"));
	}

	[Fact]
	public void Perk_buttons_stay_hidden_without_perks()
	{
		Game.Start(8);
		Game.Do("wait 0.1");
		// Zero shields are set on the manager before the level loads, so no shield bar appears.
		// With no perks saved, no perk button is on screen.
		Game.Get<gamemanager>("game_manager").sheelds = 0;
		Game.Do("load 2", "wait 0.6", "tap next_help_button");
		Assert.DoesNotContain("_gui", Game.Screen());
		Assert.False(Game.Active("sheeld_bar"));
	}

	[Fact]
	public void Damage_takes_the_shield_first_then_health_pulsing_the_hurt_overlay_until_death()
	{
		Game.Level(4);
		// The shield starts at 100. The first 60 leaves 40 shield, the second takes those 40 plus
		// 20 health, and the third takes 60 more, so health is 100 − 20 − 60 = 40.
		Hit(60);
		Assert.Equal(40, Hero().sheeld_ind);
		Assert.Equal(100, Hero().health);
		Hit(60);
		Hit(60);
		Assert.Equal(40, Hero().health);
		Game.Do("wait 0.3");
		Assert.True(Game.Get<AudioSource>("hirt_effect").isPlaying);
		Assert.True(Game.Get<GUITexture>("hirt_effect").color.a > 0);
		// The fourth hit of 60 exceeds the 40 health left and kills.
		Hit(60);
		Game.Do("wait 1.5");
		Assert.True(Game.Active("window_lose/reanimate"));
		Game.Reanimators(1);
		// Reanimation clears the enemies, restores full health and resets the health bar's cutoff
		// to 0.
		Game.Do("tap reanimate", "wait 0.6");
		Assert.Equal(0, Enemies());
		Assert.Equal(100, Hero().health);
		Assert.Equal(0f, Game.Obj("health_bar").renderer.material.properties["_Cutoff"]);
		Assert.False(Hero().dead);
	}

	[Fact]
	public void The_dead_zone_kills_without_reanimation()
	{
		Game.Level(2);
		// Walking left into the dead zone kills with no reanimate offer. Ordinary damage after the
		// replay does offer it.
		Game.Do("drag 300 200 -100 0 1.5", "wait 1.5");
		Assert.True(Hero().dead);
		Assert.True(Game.Active("window_lose"));
		Assert.False(Game.Active("window_lose/reanimate"));
		Game.Do("tap window_lose/replay", "wait 0.6", "tap next_help_button");
		Hit(300);
		Game.Do("wait 1.5");
		Assert.True(Game.Active("window_lose/reanimate"));
	}
}
