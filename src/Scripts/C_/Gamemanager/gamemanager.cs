/*
 * A component that survives scene loads and runs the in-level HUD and menu flow: the help, pause,
 * win, lose and defibrillator windows, plus kill, headshot, money and perk bookkeeping. Awake
 * caches the child UI elements by name. OnLevelWasLoaded resets the per-level counters, finds the
 * player, spawner and kills manager by tag, and starts equpe_weapons, which sends the equipped
 * weapons, saved perks and sensitivity to the player through SendMessage. Update reads touches and
 * moves the string menu_state between windows. Set_Pause and Set_Play send Pause or Play to
 * enemies, the spawner and the player, and the kill coroutines count kills and spawn pickups and
 * popups.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gamemanager : MonoBehaviour
{
	/// <summary>
	/// Per-level tallies, reset to zero in OnLevelWasLoaded for every gameplay scene and shown on
	/// the win window.
	/// </summary>
	public int kills;
	public int headshots;
	public int money;
	/// <summary>
	/// Mission rewards, read only at index cur_prize in Win, so cur_prize must be a valid index
	/// into this array.
	/// </summary>
	public int[] prizes;
	public int cur_prize;
	/// <summary>
	/// Set in Win as headshots * 10 + money + prizes[cur_prize].
	/// </summary>
	public int total_in_level;
	/// <summary>
	/// While true, every gameplay level load pauses the game and opens the help window until its
	/// next button is touched.
	/// </summary>
	public bool need_help = true;
	private Transform help;
	private GUITexture help_window;
	private GUITexture help_next_button;
	/// <summary>
	/// MissionTupe reads indices 0 to 5, so the array needs an entry for the highest mission name
	/// that is passed in.
	/// </summary>
	public Texture[] help_textures;
	public string mission_tupe = "kills";
	/// <summary>
	/// Number of kills that land inside one short coroutine window; IamHere and IamHereHeadshoot
	/// use it to detect double and multi kills.
	/// </summary>
	private int temp_kills;
	/// <summary>
	/// Gate that lets only one kill coroutine at a time spawn a double-kill or multi-kill popup.
	/// </summary>
	private bool yes_more_kils = true;
	public GameObject headshotobject;
	public GameObject doublekillbject;
	public GameObject multikillbject;
	private GameObject headshottempobject;
	private GameObject player;
	private GameObject instantiater;
	private float distToPlayer;
	public GameObject[] weapons;
	public GameObject[] weapons_in_use;
	/// <summary>
	/// Pickup prefabs indexed by weapon_cur when the kill count reaches the drop point.
	/// </summary>
	public GameObject[] weapons_pickup;
	public int weapon_cur;
	public bool weapon_yes;
	/// <summary>
	/// Three equipped-weapon slots. Slot 2 is also the argument of Init_Weapon, whether or not it
	/// is null.
	/// </summary>
	public GameObject[] weapon_equpe;
	public GameObject money_pref;
	public AudioClip weapon_pickup_sound;
	public AudioClip money_pickup_sound;
	/// <summary>
	/// Window state that Update reads: "help", "game", "pause", "lose", "buy_difebrillator" or
	/// "win".
	/// </summary>
	public string menu_state = "game";
	private GUITexture pause_button;
	private Transform win_window;
	private GUIText kills_text;
	private GUIText headshots_text;
	private GUIText collect_text;
	private GUIText prize_text;
	private GUIText total_text;
	private GUITexture win_replay_button;
	private GUITexture win_continue_button;
	private Transform lose_window;
	private GUIText collectlose_text;
	private GUITexture lose_replay_button;
	private GUITexture lose_continue_button;
	private GUITexture lose_reanimation_button;
	private Transform buy_defibrilator_window;
	private GUITexture buy_defibrilato_button;
	private GUITexture notbuy_defibrilato_button;
	/// <summary>
	/// When above zero, the reanimate button revives the player; otherwise it opens the
	/// defibrillator purchase window.
	/// </summary>
	private int reanimators;
	private Transform pause_window;
	private GUITexture min_sec_button;
	private GUITexture max_sec_button;
	private GUIText sec_num;
	/// <summary>
	/// Aim sensitivity, held between 0.1 and 1 by the pause buttons, saved under "sec" and shown as
	/// a whole number of tenths.
	/// </summary>
	private float secvensity = 0.5f;
	private GUITexture tupe_control_ray;
	public Texture tupe_control_ray_on;
	public Texture tupe_control_ray_off;
	private GUITexture tupe_control_button;
	public Texture tupe_control_button_on;
	public Texture tupe_control_button_off;
	private GUITexture pause_replay_button;
	private GUITexture pause_continue_button;
	private GUITexture pause_mainmenu_button;
	private GameObject kills_manager;
	private GUITexture loading_splash;
	public int perks_kill_all;
	public int perks_max_demage;
	public int perks_end_level;
	public int percs_god_mode;
	public int perks_inf_bulets;
	public int sheelds;
	public AudioClip pause_audio;
	public AudioClip button_audio;
	/// <summary>
	/// "MainMenu" or "GameLevel"; Update handles touches only in "GameLevel".
	/// </summary>
	private string game_state = "MainMenu";
	
	public void Awake()
	{
		// Keeps this object and its child UI alive across Application.LoadLevel, so the references
		// cached below stay valid in later scenes.
		DontDestroyOnLoad(gameObject);
		// Each lookup is by child name. If a child is renamed, Find returns null and the following
		// property access throws.
		pause_button = transform.Find("pause_button").guiTexture;
		win_window = transform.Find("window_win");
		kills_text = win_window.Find("kills").guiText;
		headshots_text = win_window.Find("headshots").guiText;
		collect_text = win_window.Find("money collect").guiText;
		prize_text = win_window.Find("reward for mission").guiText;
		total_text = win_window.Find("total").guiText;
		win_replay_button = win_window.Find("replay").guiTexture;
		win_continue_button = win_window.Find("continue").guiTexture;
		lose_window = transform.Find("window_lose");
		collectlose_text = lose_window.Find("money collect").guiText;
		lose_replay_button = lose_window.Find("replay").guiTexture;
		lose_continue_button = lose_window.Find("continue").guiTexture;
		lose_reanimation_button = lose_window.Find("reanimate").guiTexture;
		buy_defibrilator_window = transform.Find("window_buy_defibrillator");
		buy_defibrilato_button = buy_defibrilator_window.Find("buy").guiTexture;
		notbuy_defibrilato_button = buy_defibrilator_window.Find("no_thanks").guiTexture;
		pause_window = transform.Find("window_pause");
		min_sec_button = pause_window.Find("min").guiTexture;
		max_sec_button = pause_window.Find("max").guiTexture;
		sec_num = pause_window.Find("secvensety").guiText;
		tupe_control_ray = pause_window.Find("auto_shot").guiTexture;
		tupe_control_button = pause_window.Find("manual_shot").guiTexture;
		pause_replay_button = pause_window.Find("replay").guiTexture;
		pause_continue_button = pause_window.Find("continue").guiTexture;
		pause_mainmenu_button = pause_window.Find("mainmenu").guiTexture;
		help = transform.Find("window_help");
		help_window = help.Find("window").guiTexture;
		help_next_button = help.Find("next_help_button").guiTexture;
		loading_splash = transform.Find("loading").guiTexture;
		// The splash is shown only by LoadMenu and LoadLevelLoaded and is hidden again once the
		// next scene arrives.
		loading_splash.gameObject.SetActive(false);
		if (Application.loadedLevel == 0)
		{
			game_state = "MainMenu";
			pause_button.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Unity calls this after each scene load. Index 1 is treated as the menu and any index above 1
	/// as gameplay; index 0 is handled only in Awake.
	/// </summary>
	public void OnLevelWasLoaded(int level)
	{
		loading_splash.gameObject.SetActive(false);
		if (level == 1)
		{
			game_state = "MainMenu";
			pause_button.gameObject.SetActive(false);
		}
		if (level > 1)
		{
			game_state = "GameLevel";
			pause_button.gameObject.SetActive(true);
			kills = 0;
			headshots = 0;
			money = 0;
			temp_kills = 0;
			// Set_Pause, Set_Play and the kill coroutines use these references, so each gameplay
			// scene needs objects with these tags.
			instantiater = GameObject.FindGameObjectWithTag("instantiater");
			player = GameObject.FindGameObjectWithTag("Player");
			kills_manager = GameObject.FindGameObjectWithTag("killsmanager");
			StartCoroutine("equpe_weapons");
			// Set_Pause runs before the help window appears; Update calls Set_Play when the help
			// window's next button is touched.
			if (need_help)
			{
				menu_state = "help";
				Set_Pause();
				help.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Selects the help picture for a mission name. An unknown name leaves the current texture in
	/// place.
	/// </summary>
	public void MissionTupe(string s)
	{
		if (s == "kills")
		{
			help_window.guiTexture.texture = help_textures[0];
		}
		if (s == "collect")
		{
			help_window.guiTexture.texture = help_textures[1];
		}
		if (s == "going")
		{
			help_window.guiTexture.texture = help_textures[2];
		}
		if (s == "waiting")
		{
			help_window.guiTexture.texture = help_textures[3];
		}
		if (s == "cach")
		{
			help_window.guiTexture.texture = help_textures[4];
		}
		if (s == "repair")
		{
			help_window.guiTexture.texture = help_textures[5];
		}
	}
	
	/// <summary>
	/// Waits half a second so the player's own Start code has run before it receives these
	/// messages.
	/// </summary>
	public IEnumerator equpe_weapons()
	{
		yield return new WaitForSeconds(0.5f);
		print("equpe_weapons");
		if (weapon_equpe[0] != null)
		{
			player.SendMessage("Weapon_Equpe1", weapon_equpe[0], SendMessageOptions.DontRequireReceiver);
		}
		if (weapon_equpe[1] != null)
		{
			player.SendMessage("Weapon_Equpe2", weapon_equpe[1], SendMessageOptions.DontRequireReceiver);
		}
		if (weapon_equpe[2] != null)
		{
			player.SendMessage("Weapon_Equpe3", weapon_equpe[2], SendMessageOptions.DontRequireReceiver);
		}
		// Sent even when slot 2 is empty, after the three slot messages.
		player.SendMessage("Init_Weapon", weapon_equpe[2], SendMessageOptions.DontRequireReceiver);
		// A PlayerPrefs key that does not exist reads as 0, so a first run sends no perks.
		perks_kill_all = PlayerPrefs.GetInt("perc0");
		perks_max_demage = PlayerPrefs.GetInt("perc1");
		perks_end_level = PlayerPrefs.GetInt("perc2");
		percs_god_mode = PlayerPrefs.GetInt("perc3");
		perks_inf_bulets = PlayerPrefs.GetInt("perc4");
		// The first three perks are sent only when positive; god mode and infinite bullets are
		// sent for any nonzero value.
		if (perks_kill_all > 0)
		{
			player.SendMessage("perks_kill_all", perks_kill_all, SendMessageOptions.DontRequireReceiver);
		}
		if (perks_max_demage > 0)
		{
			player.SendMessage("perks_max_demage", perks_max_demage, SendMessageOptions.DontRequireReceiver);
		}
		if (perks_end_level > 0)
		{
			player.SendMessage("perks_end_level", perks_end_level, SendMessageOptions.DontRequireReceiver);
		}
		if (percs_god_mode != 0)
		{
			player.SendMessage("percs_god_mode", percs_god_mode, SendMessageOptions.DontRequireReceiver);
		}
		if (perks_inf_bulets != 0)
		{
			player.SendMessage("perks_inf_bulets", perks_inf_bulets, SendMessageOptions.DontRequireReceiver);
		}
		if (sheelds > 0)
		{
			player.SendMessage("have_sheelds", true, SendMessageOptions.DontRequireReceiver);
		}
		player.SendMessage("Init_percs", SendMessageOptions.DontRequireReceiver);
		// On the first run the default 0.5 is written, so later loads and the pause window start
		// from a stored value.
		if (PlayerPrefs.HasKey("sec"))
		{
			secvensity = PlayerPrefs.GetFloat("sec");
		}
		else
		{
			secvensity = 0.5f;
			PlayerPrefs.SetFloat("sec", secvensity);
		}
		// Shows tenths as an integer, for example 0.5 * 10 = 5, which displays "5".
		sec_num.text = Mathf.RoundToInt(secvensity * 10).ToString();
		player.SendMessage("newsec", secvensity, SendMessageOptions.DontRequireReceiver);
		// Only the "auto" setting changes the textures; any other value keeps the textures
		// assigned in the Inspector.
		if (PlayerPrefs.GetString("tupe_control") == "auto")
		{
			tupe_control_ray.texture = tupe_control_ray_on;
			tupe_control_button.texture = tupe_control_button_off;
		}
	}
	
	/// <summary>
	/// Decrements the named perk and writes it back to the same "percN" key that equpe_weapons
	/// reads. "sheeld" changes only the in-memory count, and unknown names change nothing.
	/// </summary>
	public void UsePerk(string perk)
	{
		if (perk == "kill_all")
		{
			perks_kill_all--;
			PlayerPrefs.SetInt("perc0", perks_kill_all);
		}
		if (perk == "max_demage")
		{
			perks_max_demage--;
			PlayerPrefs.SetInt("perc1", perks_max_demage);
		}
		if (perk == "end_level")
		{
			perks_end_level--;
			PlayerPrefs.SetInt("perc2", perks_end_level);
		}
		if (perk == "god_mode")
		{
			percs_god_mode--;
			PlayerPrefs.SetInt("perc3", percs_god_mode);
		}
		if (perk == "inf_bullets")
		{
			perks_inf_bulets--;
			PlayerPrefs.SetInt("perc4", perks_inf_bulets);
		}
		if (perk == "sheeld")
		{
			sheelds--;
		}
	}
	
	/// <summary>
	/// Does the same kill handling as IamHere, and also spawns a headshot popup and increments
	/// headshots.
	/// </summary>
	public IEnumerator IamHereHeadshoot(Vector3 pos)
	{
		print("22222222222222222222222222222222222222222222222222222222222222");
		// The test runs before kills++, so the pickup drops on the kill that takes the count from
		// 25 to 26.
		if (weapon_yes && kills == 25)
		{
			Instantiate(weapons_pickup[weapon_cur], pos, Quaternion.identity);
		}
		// Random.Range with int arguments returns 0 to 9, so values 0 and 1 give a 20% money drop.
		if (Random.Range(0, 10) < 2)
		{
			Instantiate(money_pref, pos, Quaternion.identity);
		}
		temp_kills++;
		// NewSize receives the popup position 8 units above the victim, with distance / 30 as the
		// fourth component. For example, a kill 60 units away gives 2.
		headshottempobject = Instantiate(headshotobject, new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity) as GameObject;
		distToPlayer = Vector3.Distance(player.transform.position, pos) / 30;
		headshottempobject.SendMessage("NewSize", new Vector4(pos.x, pos.y + 8, pos.z, distToPlayer), SendMessageOptions.DontRequireReceiver);
		headshots++;
		kills++;
		if (kills_manager != null) kills_manager.SendMessage("kill", SendMessageOptions.DontRequireReceiver);
		// During this wait, other kill coroutines started nearby can raise temp_kills. Two kills
		// in the window count as a double kill, and three or more as a multi kill.
		yield return new WaitForSeconds(0.01f);
		// The first coroutine to resume claims the popup: it clears yes_more_kils and resets
		// temp_kills. Coroutines that resume in the meantime see the gate closed and skip. A lone
		// kill leaves temp_kills at 1, so neither branch runs.
		if (yes_more_kils && temp_kills == 2)
		{
			yes_more_kils = false;
			temp_kills = 0;
			headshottempobject = Instantiate(doublekillbject, new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity) as GameObject;
			distToPlayer = Vector3.Distance(player.transform.position, pos) / 30;
			headshottempobject.SendMessage("NewSize", new Vector4(pos.x, pos.y + 8, pos.z, distToPlayer), SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.01f);
			yes_more_kils = true;
		}
		// After the double-kill branch, temp_kills is 0, so one coroutine never spawns both
		// popups.
		if (yes_more_kils && temp_kills > 2)
		{
			yes_more_kils = false;
			temp_kills = 0;
			headshottempobject = Instantiate(multikillbject, new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity) as GameObject;
			distToPlayer = Vector3.Distance(player.transform.position, pos) / 30;
			headshottempobject.SendMessage("NewSize", new Vector4(pos.x, pos.y + 8, pos.z, distToPlayer), SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.01f);
			yes_more_kils = true;
		}
		// Resets unconditionally, so the count never carries over to a later kill window.
		temp_kills = 0;
	}
	
	/// <summary>
	/// Handles an ordinary kill: it may drop a weapon or money at pos, increments kills, notifies
	/// the kills manager and detects double and multi kills with the same timing as
	/// IamHereHeadshoot.
	/// </summary>
	public IEnumerator IamHere(Vector3 pos)
	{
		if (weapon_yes && kills == 25)
		{
			Instantiate(weapons_pickup[weapon_cur], pos, Quaternion.identity);
		}
		if (Random.Range(0, 10) < 2)
		{
			Instantiate(money_pref, pos, Quaternion.identity);
		}
		temp_kills++;
		kills++;
		if (kills_manager != null) kills_manager.SendMessage("kill", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.01f);
		if (yes_more_kils && temp_kills == 2)
		{
			yes_more_kils = false;
			temp_kills = 0;
			headshottempobject = Instantiate(doublekillbject, new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity) as GameObject;
			distToPlayer = Vector3.Distance(player.transform.position, pos) / 30;
			headshottempobject.SendMessage("NewSize", new Vector4(pos.x, pos.y + 8, pos.z, distToPlayer), SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.01f);
			yes_more_kils = true;
		}
		if (yes_more_kils && temp_kills > 2)
		{
			yes_more_kils = false;
			temp_kills = 0;
			headshottempobject = Instantiate(multikillbject, new Vector3(0.5f, 0.5f, 0.5f), Quaternion.identity) as GameObject;
			distToPlayer = Vector3.Distance(player.transform.position, pos) / 30;
			headshottempobject.SendMessage("NewSize", new Vector4(pos.x, pos.y + 8, pos.z, distToPlayer), SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.01f);
			yes_more_kils = true;
		}
		temp_kills = 0;
	}
	
	/// <summary>
	/// Plays through this object's AudioSource, so the GameObject needs one.
	/// </summary>
	public void AddMoney(int m)
	{
		audio.PlayOneShot(money_pickup_sound);
		money += m;
	}
	
	/// <summary>
	/// Plays the weapon pickup sound; the string argument is not read.
	/// </summary>
	public void AddWeapon(string w)
	{
		audio.PlayOneShot(weapon_pickup_sound);
	}
	
	/// <summary>
	/// Shows the win window and reveals its rows one second apart by sending Naezd to each text
	/// object. For example, 4 headshots, 30 money and a prize of 100 give 40 + 30 + 100 = 170.
	/// </summary>
	public IEnumerator Win()
	{
		// The window state is checked before the one-second wait, and menu_state becomes "win"
		// only after that wait.
		if (menu_state != "win")
		{
			yield return new WaitForSeconds(1);
			print("wwwwwwwwwwwwiiiiiiiiiiiiiiiiiiinnnnnnnnnnnnnnnnn");
			Set_Pause();
			menu_state = "win";
			win_window.gameObject.SetActive(true);
			kills_text.text = "KILLS                                       " + kills;
			headshots_text.text = "HEADSHOTS                           " + headshots;
			collect_text.text = "COLLECTED MONEY              " + money;
			prize_text.text = "REWARD FOR MISSION         " + prizes[cur_prize];
			total_in_level = (headshots * 10) + money + prizes[cur_prize];
			total_text.text = "TOTAL                                     " + total_in_level;
			// Sent without DontRequireReceiver, so each text object needs a Naezd handler or Unity
			// logs an error.
			kills_text.gameObject.SendMessage("Naezd");
			yield return new WaitForSeconds(1);
			headshots_text.gameObject.SendMessage("Naezd");
			yield return new WaitForSeconds(1);
			collect_text.gameObject.SendMessage("Naezd");
			yield return new WaitForSeconds(1);
			prize_text.gameObject.SendMessage("Naezd");
			yield return new WaitForSeconds(1);
			total_text.gameObject.SendMessage("Naezd");
		}
	}
	
	/// <summary>
	/// Waits 1.3 seconds, then pauses the game and opens the lose window. undead sets whether the
	/// reanimate button is shown.
	/// </summary>
	public IEnumerator dead(bool undead)
	{
		yield return new WaitForSeconds(1.3f);
		Set_Pause();
		menu_state = "lose";
		lose_window.gameObject.SetActive(true);
		lose_reanimation_button.gameObject.SetActive(undead);
	}
	
	/// <summary>
	/// Opens the pause window when the app loses focus, but only during play with no other window
	/// open. Resuming the app leaves the window open for the player to dismiss.
	/// </summary>
	public void OnApplicationPause(bool state)
	{
		if (game_state == "GameLevel" && menu_state == "game")
		{
			if (state)
			{
				audio.PlayOneShot(pause_audio);
				pause_button.gameObject.SetActive(false);
				menu_state = "pause";
				pause_window.gameObject.SetActive(true);
				Set_Pause();
				print("APP PAUSE");
			}
		}
	}

	public void Update()
	{
		if (game_state == "MainMenu")
		{
		}
		if (game_state == "GameLevel")
		{
			// Only touches in the Began phase act. Each state check sees any change made by an
			// earlier check on the same touch, so the order of these blocks matters.
			foreach (Touch t in Input.touches)
			{
				if (menu_state == "help" && help_next_button.HitTest(t.position) && t.phase == TouchPhase.Began)
				{
					audio.PlayOneShot(button_audio);
					menu_state = "game";
					help.gameObject.SetActive(false);
					Set_Play();
				}
				if (menu_state == "game" && pause_button.HitTest(t.position) && t.phase == TouchPhase.Began)
				{
					audio.PlayOneShot(pause_audio);
					pause_button.gameObject.SetActive(false);
					menu_state = "pause";
					pause_window.gameObject.SetActive(true);
					Set_Pause();
					print("TOUCH PAUSE");
				}
				if (menu_state == "pause")
				{
					if (pause_replay_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						pause_window.gameObject.SetActive(false);
						audio.PlayOneShot(button_audio);
						StartCoroutine("LoadLevelLoaded");
					}
					if (pause_continue_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						audio.PlayOneShot(button_audio);
						pause_button.gameObject.SetActive(true);
						Set_Play();
						pause_window.gameObject.SetActive(false);
						menu_state = "game";
					}
					if (pause_mainmenu_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						pause_window.gameObject.SetActive(false);
						audio.PlayOneShot(button_audio);
						StartCoroutine("LoadMenu");
					}
					// Steps up by 0.1 and clamps at 1, then saves the value and sends it to the
					// player, the same way equpe_weapons does on load.
					if (max_sec_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						audio.PlayOneShot(button_audio);
						secvensity += 0.1f;
						print(secvensity);
						if (secvensity > 1)
						{
							secvensity = 1;
						}
						sec_num.text = Mathf.RoundToInt(secvensity * 10).ToString();
						PlayerPrefs.SetFloat("sec", secvensity);
						player.SendMessage("newsec", secvensity, SendMessageOptions.DontRequireReceiver);
					}
					// Steps down by 0.1 and clamps at 0.1. For example, 0.5 becomes 0.4 and
					// displays "4".
					if (min_sec_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						audio.PlayOneShot(button_audio);
						secvensity -= 0.1f;
						if (secvensity < 0.1f)
						{
							secvensity = 0.1f;
						}
						print(secvensity);
						sec_num.text = Mathf.RoundToInt(secvensity * 10).ToString();
						PlayerPrefs.SetFloat("sec", secvensity);
						player.SendMessage("newsec", secvensity, SendMessageOptions.DontRequireReceiver);
					}
					// The two control buttons switch textures and send "auto" or "manual" to the
					// player.
					if (tupe_control_ray.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						audio.PlayOneShot(button_audio);
						tupe_control_ray.texture = tupe_control_ray_on;
						tupe_control_button.texture = tupe_control_button_off;
						player.SendMessage("tupecontrol", "auto", SendMessageOptions.DontRequireReceiver);
					}
					if (tupe_control_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						audio.PlayOneShot(button_audio);
						tupe_control_ray.texture = tupe_control_ray_off;
						tupe_control_button.texture = tupe_control_button_on;
						player.SendMessage("tupecontrol", "manual", SendMessageOptions.DontRequireReceiver);
					}
				}
				if (menu_state == "lose")
				{
					if (lose_replay_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						lose_window.gameObject.SetActive(false);
						audio.PlayOneShot(button_audio);
						StartCoroutine("LoadLevelLoaded");
					}
					if (lose_continue_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						lose_window.gameObject.SetActive(false);
						audio.PlayOneShot(button_audio);
						StartCoroutine("LoadMenu");
					}
					// A revive resumes play directly with Set_Play. With no reanimators, the lose
					// window is swapped for the purchase window.
					if (lose_reanimation_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						audio.PlayOneShot(button_audio);
						if (reanimators > 0)
						{
							player.SendMessage("UnDead", SendMessageOptions.DontRequireReceiver);
							lose_window.gameObject.SetActive(false);
							menu_state = "game";
							Set_Play();
						}
						else
						{
							menu_state = "buy_difebrillator";
							lose_window.gameObject.SetActive(false);
							buy_defibrilator_window.gameObject.SetActive(true);
						}
					}
				}
				if (menu_state == "buy_difebrillator")
				{
					if (buy_defibrilato_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
					}
					// Declining the purchase returns to the lose window and the "lose" state.
					if (notbuy_defibrilato_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						menu_state = "lose";
						lose_window.gameObject.SetActive(true);
						buy_defibrilator_window.gameObject.SetActive(false);
					}
				}
				if (menu_state == "win")
				{
					if (win_replay_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						win_window.gameObject.SetActive(false);
						audio.PlayOneShot(button_audio);
						StartCoroutine("LoadLevelLoaded");
					}
					if (win_continue_button.HitTest(t.position) && t.phase == TouchPhase.Began)
					{
						win_window.gameObject.SetActive(false);
						audio.PlayOneShot(button_audio);
						StartCoroutine("LoadMenu");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Looks up the enemies by tag on every call, so enemies spawned since the last call are
	/// included. It relies on instantiater and player having been found in OnLevelWasLoaded.
	/// </summary>
	public void Set_Play()
	{
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("enemy_man");
		foreach (GameObject enemy in enemys)
		{
			print(enemy.name);
			enemy.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
		}
		instantiater.SendMessage("Play", 0, SendMessageOptions.DontRequireReceiver);
		player.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Mirrors Set_Play with Pause messages and sends them to the same receivers.
	/// </summary>
	public void Set_Pause()
	{
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("enemy_man");
		foreach (GameObject enemy in enemys)
		{
			print(enemy.name);
			enemy.SendMessage("Pause", SendMessageOptions.DontRequireReceiver);
		}
		instantiater.SendMessage("Pause", 0, SendMessageOptions.DontRequireReceiver);
		player.SendMessage("Pause", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Clears menu_state first, so no window logic runs while loading. The 0.1-second wait lets the
	/// splash draw before the synchronous LoadLevel blocks.
	/// </summary>
	public IEnumerator LoadMenu()
	{
		menu_state = "game";
		loading_splash.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("mainmenu_beta");
	}

	/// <summary>
	/// Reloads the current scene index, which runs OnLevelWasLoaded again and resets the level
	/// counters.
	/// </summary>
	public IEnumerator LoadLevelLoaded()
	{
		menu_state = "game";
		loading_splash.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void Main()
	{
	}
}
