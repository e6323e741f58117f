/*
 * Runs the world-map menu: the player pans a camera over episode markers, taps an episode to show
 * its missions, and taps a mission to open its window. It also keeps a fuel meter with a
 * real-clock refill deadline, and runs a shop for weapons and consumables ("percs") paid in baks
 * or gold. Awake restores progress, fuel, deadline and equipped weapons from PlayerPrefs and
 * caches GUI children by name. Update is a string state machine: state picks the active screen
 * ("levels", "shop", "nomoney", "nogold", "nofuel"), and inside "shop" shop_state picks the tab or
 * sub-window. Coroutines handle the fades and the 0.5 s shop-button lockout, and LevelLoading
 * spends one fuel before loading a level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class menu_map : MonoBehaviour
{
	/// <summary>
	/// Episode markers in progress order; the index is compared with cur_episode to decide whether
	/// an episode is complete, in progress or closed.
	/// </summary>
	public GameObject[] episodes;
	public Rigidbody[] missions;
	/// <summary>
	/// Index of the episode the player is on, loaded from the "Episode" key (0 if absent); it must
	/// be a valid index into episodes.
	/// </summary>
	public int cur_episode;
	public int cur_mission;
	/// <summary>
	/// Episode whose missions are currently shown; missions always holds the Rigidbody children of
	/// this object.
	/// </summary>
	GameObject cur_episode_obj;
	
	Ray ray;
	RaycastHit rayhit;
	Camera cam;
	bool pick_object_control;
	/// <summary>
	/// Multiplier on finger movement when panning the map camera.
	/// </summary>
	public float scroll_speed = 1;
	Vector3 deltaMove;
	
	/// <summary>
	/// Fuel units, 0 to 10; a level start costs one, and AddFuel regains one whenever the need_*
	/// deadline passes.
	/// </summary>
	public int fuel;
	/// <summary>
	/// Indexed directly by fuel, so it needs an entry for every value from 0 to 10 (11 textures).
	/// </summary>
	public Texture[] fuel_ind;
	GameObject gui_all;
	GUITexture fuel_gui;
	GUITexture fuel_red;
	GUITexture mission_window;
	public int baks;
	/// <summary>
	/// Gold pays for percs, gold-priced weapons and the 2-gold full tank.
	/// </summary>
	public int gold = 1000;
	GUIText g_nums;
	GUITexture g_pluse;
	GUIText baks_nums;
	GUITexture baks_pluse;
	
	Transform no_fuel_window;
	GUIText time_text;
	GUITexture full_tank;
	GUITexture close_fuel_window;
	int cur_min;
	int cur_sec;
	int text_min;
	int text_sec;
	
	
	Transform no_money_window;
	GUIText offer_text;
	GUITexture shop_button;
	GUITexture offer_button;
	GUITexture close_nomoney_window;
	
	Transform no_gold_window;
	GUIText offer_gold_text;
	GUITexture shop_gold_button;
	GUITexture offer_gold_button;
	GUITexture close_nogold_window;
	
	Transform weapon_slot_window;
	GUITexture weapon_slot_1;
	GUITexture weapon_slot_2;
	GUITexture weapon_slot_3;
	
	Transform window_weapon_bay;
	GUITexture window_weapon_equpe;
	GUITexture window_weapon_ok;
	GUITexture window_weapon_screen;
	
	GUITexture button_shop_weapons;
	GUITexture button_shop_powerups;
	GUITexture button_shop_money;
	GUITexture button_shop_map;
	
	bool shop_open;
	/// <summary>
	/// Top-level screen: "levels", "shop", "nomoney", "nogold" or "nofuel"; only the matching
	/// branch of Update handles touches.
	/// </summary>
	string state = "levels";
	/// <summary>
	/// Screen to return to when the no-money or no-gold window is closed.
	/// </summary>
	string prev_state = "levels";
	
	int year;
	int month;
	int day;
	int hour;
	int minute;
	int second;
	
	/// <summary>
	/// Wall-clock time (need_year..need_second) when the next fuel unit arrives; saved to
	/// PlayerPrefs by LevelLoading.
	/// </summary>
	int need_year;
	int need_month;
	int need_day;
	int need_hour;
	int need_minute;
	int need_second;
	
	GUITexture open_shop_button;
	/// <summary>
	/// Debounce flag: cleared when the shop opens or closes and set again by CSB 0.5 s later, so
	/// one tap cannot open and close the shop at once.
	/// </summary>
	bool can_shop_button = true;
	
	public GameObject[] weapons;
	public GameObject[] weapons_guis;
	public int[] weapons_costs;
	public bool[] weapons_for_gold;
	/// <summary>
	/// Ownership flag per weapon (1 owned, 0 not), parallel to weapons and persisted under "weapon"
	/// plus the index.
	/// </summary>
	public int[] have_weapons;
	
	GameObject temp_weapon_gui;
	public GameObject weapon_gui_prefab;
	public GameObject temp_weapon_obj;
	/// <summary>
	/// Shop sub-state: "percs", "money", "weapons", "bay_weapon" (purchase confirmation) or
	/// "chose_slot" (equip-slot picker).
	/// </summary>
	string shop_state = "percs";
	
	float delta_pos;
	/// <summary>
	/// Leftmost x the weapon and perc wheels may be dragged to; OpenShop lowers it by 0.272727 per
	/// weapon, so 5 weapons give about -1.36.
	/// </summary>
	float max_pos_x;
	
	Transform percs_root;
	public GameObject[] percs;
	public GameObject[] percs_guis;
	GameObject temp_perc;
	public int[] percs_costs;
	/// <summary>
	/// Owned count per perc, persisted under "perc" plus the index.
	/// </summary>
	public int[] have_percs;
	public GUIText[] percs_sum;
	
	Transform money_root;
	
	GameObject shop_window;
	
	Transform weapons_privot;
	GUIText cost_label;
	GUITexture money_tupe_ico;
	
	public Texture gold_ico;
	public Texture backs_ico;
	
	GUITexture bay_button;
	/// <summary>
	/// Cost of the item last found in the wheel's center; the buy button reads these temp_* fields.
	/// </summary>
	int temp_cost;
	bool temp_for_gold;
	/// <summary>
	/// Cached ownership of the centered weapon; it changes only when the wheel pass runs again, so
	/// a purchase does not also open the slot window on the same touch.
	/// </summary>
	int have_weapon;
	public Texture bay_texture;
	public Texture take_texture;
	
	GameObject temp_weapon;
	/// <summary>
	/// Index of the centered item, used to build the PlayerPrefs key and the equip-slot value.
	/// </summary>
	int temp_weapon_index;
	
	GameObject manager;
	
	
	
	
	
	
	/// <summary>
	/// Restores saved fuel, refill deadline, episode and mission, and equipped slots, and looks up
	/// every GUI element by tag or child name. A missing child makes the following member access
	/// throw, so the GUI hierarchy must match these names. PlayerPrefs.GetInt returns 0 for an
	/// absent key, so a first run starts with zero fuel and an all-zero deadline, which Update
	/// treats as already past.
	/// </summary>
	public virtual void Awake ()
	{
		manager = GameObject . FindGameObjectWithTag ("manager");
		
		need_year = PlayerPrefs.GetInt ("Year");
		need_month = PlayerPrefs.GetInt ("Month");
		need_day = PlayerPrefs.GetInt ("Day");
		need_hour = PlayerPrefs.GetInt ("Hour");
		need_minute = PlayerPrefs.GetInt ("Minute");
		need_second = PlayerPrefs.GetInt ("Second");
		fuel = PlayerPrefs.GetInt ("Fuel");
		mission_window = GameObject . FindGameObjectWithTag ("mission_window"). guiTexture;
		// The mission window starts hidden; mission objects receive it through SendMessage when
		// tapped.
		mission_window . gameObject . SetActive ( false );
		cam = GameObject . FindGameObjectWithTag ("MainCamera"). camera;
		
		gui_all = GameObject . FindGameObjectWithTag ("GUI");
		fuel_gui = gui_all. transform.Find ("fuel"). guiTexture;
		fuel_red = gui_all. transform.Find ("fuel_red"). guiTexture;
		open_shop_button = gui_all. transform.Find ("shop"). guiTexture;
		
		no_fuel_window = gui_all.transform.Find("window_notfuel");
		time_text = no_fuel_window.transform.Find("time"). guiText;
		full_tank = no_fuel_window.transform.Find("full_tank"). guiTexture;
		close_fuel_window = no_fuel_window.transform.Find("close_button"). guiTexture;
		
		no_money_window = gui_all.transform.Find("window_nomoney");
		offer_text = no_money_window.transform.Find("deal"). guiText;
		shop_button = no_money_window.transform.Find("shop"). guiTexture;
		offer_button = no_money_window.transform.Find("offer"). guiTexture;
		close_nomoney_window = no_money_window.transform.Find("close_button"). guiTexture;
		
		no_gold_window = gui_all.transform.Find("window_nogold");
		offer_gold_text = no_gold_window.transform.Find("deal"). guiText;
		shop_gold_button = no_gold_window.transform.Find("shop"). guiTexture;
		offer_gold_button = no_gold_window.transform.Find("offer"). guiTexture;
		close_nogold_window = no_gold_window.transform.Find("close_button"). guiTexture;
		
		
		shop_window = gui_all.transform.Find ("window_shop"). gameObject;
		weapons_privot = shop_window.transform.Find ("weapons");
		cost_label = shop_window.transform.Find ("cost"). guiText;
		money_tupe_ico = shop_window.transform.Find ("money_ico"). guiTexture;
		bay_button = shop_window.transform.Find ("bay_button"). guiTexture;
		
		weapon_slot_window = shop_window.transform.Find ("window_weapon_slot");
		weapon_slot_1 = weapon_slot_window.transform.Find ("slot_1"). guiTexture;
		weapon_slot_2 = weapon_slot_window.transform.Find ("slot_2"). guiTexture;
		weapon_slot_3 = weapon_slot_window.transform.Find ("slot_3"). guiTexture;
		
		window_weapon_bay = shop_window.transform.Find ("window_weapon_bay");
		window_weapon_equpe = window_weapon_bay.transform.Find ("equpe"). guiTexture;
		window_weapon_ok = window_weapon_bay.transform.Find ("ok"). guiTexture;
		window_weapon_screen = window_weapon_bay.transform.Find ("weapon_screen"). guiTexture;
		
		button_shop_weapons = shop_window.transform.Find ("weapons_button"). guiTexture;
		button_shop_powerups = shop_window.transform.Find ("powerups_button"). guiTexture;
		button_shop_money = shop_window.transform.Find ("money_button"). guiTexture;
		button_shop_map = shop_window.transform.Find ("map_button"). guiTexture;
		
		percs_root = shop_window.transform.Find ("percs");
		money_root = shop_window.transform.Find ("money");
		
		
		// HasKey check makes the defaults explicit; GetInt alone would also yield 0.
		if ( PlayerPrefs . HasKey ("Episode") )  cur_episode = PlayerPrefs . GetInt ("Episode"); else cur_episode = 0;
		if ( PlayerPrefs . HasKey ("Mission") )  cur_mission = PlayerPrefs . GetInt ("Mission"); else cur_mission = 0;
		
		// Weapon 0 is always marked owned, both in PlayerPrefs and in the array, so there is
		// always something to equip.
		PlayerPrefs . SetInt ("weapon0" , 1);
		have_weapons [0] = 1;
		
		// Centers the camera's x and z on the current episode marker, keeping its height.
		for ( int e = 0; e < episodes. Length; e++) {
			if (e == cur_episode) {
				cam . transform.position = new Vector3 (episodes [e]. transform.position . x, cam . transform.position . y, cam . transform.position . z);
				cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, episodes [e]. transform.position . z);
			}
			}
		
		// Same clamp as used after every camera move: x kept in [-25, 25] and z in [-10, 10].
		if ( !(cam . transform.position . x <= 25) ) {
			cam . transform.position = new Vector3 (25, cam . transform.position . y, cam . transform.position . z);
		}
		if ( !(cam . transform.position . x >= -25) ) {
			cam . transform.position = new Vector3 (-25, cam . transform.position . y, cam . transform.position . z);
		}
		if ( !(cam . transform.position . z <= 10) ) {
			cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, 10);
		}
		if ( !(cam . transform.position . z >= -10) ) {
			cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, -10);
		}
		
		cur_episode_obj = episodes [cur_episode];
		
		// Missions are found as the Rigidbody components under the episode, in hierarchy order;
		// that order is the mission index compared with cur_mission.
		missions = cur_episode_obj . GetComponentsInChildren <Rigidbody> ();
		
		
		// Since cur_episode_obj was just taken from episodes[cur_episode], the match here falls on
		// e == cur_episode, so at startup the current episode is shown as in progress.
		for ( int e  = 0; e < episodes. Length; e++) {
			if ( episodes [e] == cur_episode_obj)  {
				if ( e < cur_episode )  {
					print ("IF e<cur_episode");
					EpisodeComplete (episodes [e]);
				}
				if ( e == cur_episode )  {
					print ("IF e==cur_episode");
					EpisodeInProgress (episodes [e]);
				}
				if ( e > cur_episode )  {
					print ("IF e>cur_episode");
					EpisodeClosed (episodes [e]);
				}
			}
			}
		
		// Started by name so Clear can stop it with StopCoroutine("PickEpisode").
		StartCoroutine ("PickEpisode");
		
		
		// Restores the three equip slots from saved weapon indices; an absent key reads as 0, so
		// an unset slot gets weapon 0. Indices outside weapons leave that slot as it was.
		for ( int w = 0; w < weapons. Length; w++) {
			if (PlayerPrefs . GetInt ("Weapon_slot_1") == w) manager . GetComponentInChildren <gamemanager> (). weapon_equpe [0] = weapons [w];
			if (PlayerPrefs . GetInt ("Weapon_slot_2") == w) manager . GetComponentInChildren <gamemanager> (). weapon_equpe [1] = weapons [w];
			if (PlayerPrefs . GetInt ("Weapon_slot_3") == w) manager . GetComponentInChildren <gamemanager> (). weapon_equpe [2] = weapons [w];
		}
	}
	
	
	public virtual void OnGUI ()
	{
		
	}
	
	
	/// <summary>
	/// Per-frame driver: refills fuel against the wall clock, updates the fuel gauge, then handles
	/// touches for the current state only.
	/// </summary>
	public virtual void Update ()
	{
		
		
		// The refill clock runs only while the tank is not full.
		if ( fuel < 10) {
			// Countdown text uses the minute and second stored on the previous frame, before they
			// are refreshed below. Example: deadline 12:07:10, clock 12:04:30 gives text_sec -20,
			// wrapped to 40 with one minute borrowed, so "2 : 40".
			text_min = need_minute - minute;
			text_sec = need_second - second;
			if (text_sec < 0) { text_sec += 60; text_min --; }
			if (text_min < 0) text_min += 60;
			time_text.text = ((text_min). ToString () + " : ") + (text_sec). ToString ();
			print (System.DateTime.Now);
			year = System . DateTime.Now.Year;
			month = System . DateTime.Now.Month;
			day = System . DateTime.Now.Day;
			hour = System . DateTime.Now.Hour;
			minute = System . DateTime.Now.Minute;
			second = System . DateTime.Now.Second;
			
			// Compares the deadline with now field by field, from year down to second; once the
			// deadline is reached or past, AddFuel runs. Because AddFuel moves the deadline 5
			// minutes later, several missed intervals are caught up one per frame.
			if (need_year == year) {
				if (need_month == month) {
					if (need_day == day) {
						if (need_hour == hour) {
							if (need_minute == minute) {
								if (need_second <= second) AddFuel (); 
							}
							else if (need_minute < minute) AddFuel (); 
						}
						else if (need_hour < hour) AddFuel (); 
					}
					else if (need_day < day) AddFuel (); 
				}
				else if (need_month < month) AddFuel (); 
			}
			else if (need_year < year) AddFuel (); 
		}
		
		// Gauge texture follows fuel every frame, including on the frame a refill or purchase
		// changes it.
		fuel_gui . texture = fuel_ind [fuel];
		
		
		// Shop screen: tab buttons switch which wheel root is active, then the shop_state blocks
		// below run the active tab.
		if (state == "shop") {
			
			foreach (Touch touch  in  Input . touches) {
				if ( button_shop_powerups. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
					weapons_privot . gameObject . SetActive ( false );
					percs_root . gameObject . SetActive ( true );
					money_root . gameObject . SetActive ( false );
					shop_state = "percs";
				}
				if ( button_shop_money. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
					weapons_privot . gameObject . SetActive ( false );
					percs_root . gameObject . SetActive ( false );
					money_root . gameObject . SetActive ( true );
					shop_state = "money";
				}
				if ( button_shop_weapons. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
					weapons_privot . gameObject . SetActive ( true );
					percs_root . gameObject . SetActive ( false );
					money_root . gameObject . SetActive ( false );
					shop_state = "weapons";
				}
					// Leaving to the map goes through the same 0.5 s lockout as opening the shop.
					if ( button_shop_map. HitTest (touch.position) && touch.phase == TouchPhase.Began && can_shop_button ) {
					can_shop_button = false;
					shop_window . gameObject . SetActive ( false );
					state = "levels";
					StartCoroutine ("CSB");
				}
				
				
				
			
		}
			
			// Weapons tab: sizes the icons by distance from center, finds the centered icon, and
			// handles dragging and the buy/take button.
			if (shop_state == "weapons") {
				
				for ( int w = 0; w < weapons_guis. Length; w++) {
					
					if ( !(weapons_guis [w]. transform.position . x <= -0.5f) ) {
						if ( !(weapons_guis [w]. transform.position . x >= 0.5f) ) {
							
							// Icons within 0.5 of center grow toward it: x = 0 gives 3.5 + 0.5 * 3
							// = 5, x = 0.25 gives 4.25, and near the edges 3.5.
							weapons_guis [w]. GetComponent <GUICorrection> (). xs = 3.5f + (0.5f - Mathf.Abs ((weapons_guis [w]. gameObject . transform.position.x))) * 3;
							weapons_guis [w]. GetComponent <GUICorrection> (). ys = 3.5f + (0.5f - Mathf.Abs ((weapons_guis [w]. gameObject . transform.position.x))) * 3;
						}
					}
					
					// An icon within 0.151 of center becomes the selection; icons are spaced 0.3
					// apart, so usually only one qualifies, and if two do the later index wins.
					// With no finger down, the pivot then eases toward -w * 0.3 to snap this icon
					// onto center.
					if ( !(weapons_guis [w]. transform.position . x <= -0.151f) ) if ( !(weapons_guis [w]. transform.position . x >= 0.151f) ) {
						print ((weapons_guis [w]. guiTexture.texture). name + " is in center ");
						cost_label . text = weapons_costs [w]. ToString ();
						
						temp_cost = weapons_costs [w];
						temp_for_gold = weapons_for_gold [w];
						have_weapon = have_weapons [w];
						
						temp_weapon = weapons [w];
						temp_weapon_index = w;
						
						window_weapon_screen . texture = weapons_guis [w]. guiTexture.texture;
						
						// Button texture shows buy for unowned weapons and take for owned ones.
						if (have_weapon == 0) bay_button . texture = bay_texture;
						if (have_weapon == 1) bay_button . texture = take_texture;
						
						if (weapons_for_gold [w] )  money_tupe_ico . texture = gold_ico;
						if ( !weapons_for_gold [w] )  money_tupe_ico . texture = backs_ico;
						
						
						
						// if touch isnt on wheel
						if (Input . touchCount == 0) weapons_privot . position = new Vector3 (Mathf.Lerp (weapons_privot . position . x , -w * 0.3f, 1 * Time . deltaTime), weapons_privot . position . y, weapons_privot . position . z);
					}
				}
				
				// Dragging adds deltaPosition.x * 0.2 * deltaTime to the pivot (20 px at 0.02 s
				// moves 0.08), then clamps it to [max_pos_x, 0].
				foreach (Touch touch  in  Input . touches) {
					
					if ( touch.phase == TouchPhase.Moved) {
						 // drag
						weapons_privot . position = new Vector3 (weapons_privot . position . x + Mathf.Lerp (0 , touch.deltaPosition.x , 0.2f * Time . deltaTime), weapons_privot . position . y, weapons_privot . position . z);
						
						
						// limits
						if ( !(weapons_privot . position . x < 0) ) {
							weapons_privot . position = new Vector3 (0, weapons_privot . position . y, weapons_privot . position . z);
						}
						if ( !(weapons_privot . position . x > max_pos_x) ) {
							weapons_privot . position = new Vector3 (max_pos_x, weapons_privot . position . y, weapons_privot . position . z);
						}
					}
					
					// Buy button: an unowned weapon is paid for in gold or baks as flagged, and an
					// owned one goes to slot selection.
					if ( bay_button. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						// give
						if (have_weapon == 0) {
							
							// On success, the weapon is marked owned and saved, and the
							// confirmation window opens; if funds are short, the matching no-funds
							// window opens with "shop" as the return state.
							if ( !temp_for_gold )  {
								if (baks >= temp_cost) {  
									baks -= temp_cost;
									have_weapons [temp_weapon_index] = 1;
									PlayerPrefs . SetInt ("weapon"+(temp_weapon_index).ToString () , 1);
									window_weapon_bay . gameObject . SetActive ( true );
									shop_state = "bay_weapon";
								}
								
								else if (baks < temp_cost) {  
									prev_state = "shop";
									no_money_window . gameObject . SetActive ( true );
									state = "nomoney";
								}
								
							}
							
							if ( temp_for_gold )  {
								if (gold >= temp_cost) {  
									gold -= temp_cost;
									have_weapons [temp_weapon_index] = 1; 
									PlayerPrefs . SetInt ("weapon"+(temp_weapon_index).ToString () , 1);
									window_weapon_bay . gameObject . SetActive ( true );
									shop_state = "bay_weapon";
								}
								
								else if (gold < temp_cost) {  
									prev_state = "shop";
									no_gold_window . gameObject . SetActive ( true );
									state = "nogold";
								}
							}
						}
						
						// Reads have_weapon as cached before this touch, so right after a purchase
						// this branch waits for a later tap.
						if (have_weapon == 1) {
							weapon_slot_window . gameObject . SetActive ( true );
							shop_state = "chose_slot";
						}
					}
					}
				}
			
			// Percs tab: same centering and drag rules as the weapons wheel, but every perc costs
			// gold and can be bought repeatedly.
			if (shop_state == "percs") {
				
				for ( int w = 0; w < percs. Length; w++) {
					
					if ( !(percs_guis [w]. transform.position . x <= -0.5f) ) {
						if ( !(percs_guis [w]. transform.position . x >= 0.5f) ) {
							
							percs_guis [w]. GetComponent <GUICorrection> (). xs = 3.5f + (0.5f - Mathf.Abs ((percs_guis [w]. gameObject . transform.position.x))) * 3;
							percs_guis [w]. GetComponent <GUICorrection> (). ys = 3.5f + (0.5f - Mathf.Abs ((percs_guis [w]. gameObject . transform.position.x))) * 3;
						}
					}
					
					if ( !(percs_guis [w]. transform.position . x <= -0.151f) ) if ( !(percs_guis [w]. transform.position . x >= 0.151f) ) {
						print ((percs_guis [w]. guiTexture.texture). name + " is in center ");
						cost_label . text = percs_costs [w]. ToString ();
						
						temp_cost = percs_costs [w];
						
						temp_weapon = percs [w];
						temp_weapon_index = w;
						// Refreshes the owned-count label of the centered perc from have_percs.
						percs_sum [w]. text = have_percs [w]. ToString ();
						
						bay_button . texture = bay_texture;
						
						
						// if touch isnt on wheel
						if (Input . touchCount == 0) percs_root . position = new Vector3 (Mathf.Lerp (percs_root . position . x , -w * 0.3f, 1 * Time . deltaTime), percs_root . position . y, percs_root . position . z);
					}
				}
				
				// Shares max_pos_x with the weapons wheel, so the perc wheel's drag limit depends
				// on the weapon count.
				foreach (Touch touch  in  Input . touches) {
					
					if ( touch.phase == TouchPhase.Moved) {
						 // drag
						percs_root . position = new Vector3 (percs_root . position . x + Mathf.Lerp (0 , touch.deltaPosition.x , 0.2f * Time . deltaTime), percs_root . position . y, percs_root . position . z);
						
						
						// limits
						if ( !(percs_root . position . x < 0) ) {
							percs_root . position = new Vector3 (0, percs_root . position . y, percs_root . position . z);
						}
						if ( !(percs_root . position . x > max_pos_x) ) {
							percs_root . position = new Vector3 (max_pos_x, percs_root . position . y, percs_root . position . z);
						}
					}
					
					if ( bay_button. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						// give
						if (gold >= temp_cost) {  
							// Each purchase adds one to the count and saves it; shop_state stays
							// on "percs".
							gold -= temp_cost;
							have_percs [temp_weapon_index] = have_percs [temp_weapon_index] + 1; 
							PlayerPrefs . SetInt ("perc"+(temp_weapon_index).ToString () , have_percs [temp_weapon_index]);
							shop_state = "percs";
						}
						else if (gold < temp_cost) {  
							prev_state = "shop";
							no_gold_window . gameObject . SetActive ( true );
							state = "nogold";
						}
						
					}
				}
			}
			
			// Purchase confirmation: "equpe" goes on to slot selection, "ok" returns to the weapon
			// wheel.
			if (shop_state == "bay_weapon") {
				
				foreach (Touch touch  in  Input . touches) {
					
					if ( window_weapon_equpe. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						window_weapon_bay . gameObject . SetActive ( false );
						weapon_slot_window . gameObject . SetActive ( true );
						shop_state = "chose_slot";
					}
					if ( window_weapon_ok. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						window_weapon_bay . gameObject . SetActive ( false );
						shop_state = "weapons";
					}
					}
				}
			
			// Slot selection: the chosen slot gets the selected weapon in the game manager and is
			// saved by index, which Awake reads back on the next load.
			if (shop_state == "chose_slot") {
				
				foreach (Touch touch  in  Input . touches) {
					
					if ( weapon_slot_1. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						manager . GetComponentInChildren <gamemanager> (). weapon_equpe [0] = temp_weapon; 
						PlayerPrefs . SetInt ("Weapon_slot_1" , temp_weapon_index);
						weapon_slot_window . gameObject . SetActive ( false );
						shop_state = "weapons";
					}
					if ( weapon_slot_2. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						manager . GetComponentInChildren <gamemanager> (). weapon_equpe [1] = temp_weapon;
						PlayerPrefs . SetInt ("Weapon_slot_2" , temp_weapon_index);
						weapon_slot_window . gameObject . SetActive ( false );
						shop_state = "weapons";
					}
					if ( weapon_slot_3. HitTest (touch.position) && touch.phase == TouchPhase.Began) {
						manager . GetComponentInChildren <gamemanager> (). weapon_equpe [2] = temp_weapon; 
						PlayerPrefs . SetInt ("Weapon_slot_3" , temp_weapon_index);
						weapon_slot_window . gameObject . SetActive ( false );
						shop_state = "weapons";
					}
					}
				}
				
				
			}
		
		
		
		// No-money window: only the close button acts, returning to prev_state; the close test
		// ignores touch phase.
		if (state == "nomoney") {
			
			foreach (Touch touch  in  Input . touches) {
				if ( close_nomoney_window. HitTest (touch.position) ) {
					no_money_window. gameObject . SetActive ( false );
					
					state = prev_state;
				}
				if ( offer_button. HitTest (touch.position) ) {
					
				}
				if ( shop_button. HitTest (touch.position) ) {
					
				}
				offer_text . text = "OFFER";
			}
		}
		
		// No-gold window, handled the same way as the no-money window.
		if (state == "nogold") {
			
			foreach (Touch touch  in  Input . touches) {
				if ( close_nogold_window. HitTest (touch.position) ) {
					no_gold_window. gameObject . SetActive ( false );
					
					state = prev_state;
				}
				if ( offer_gold_button. HitTest (touch.position) ) {
					
				}
				if ( shop_gold_button. HitTest (touch.position) ) {
					
				}
				offer_gold_text . text = "OFFER";
			}
		}
		
		
		// No-fuel window: a full tank costs 2 gold and sets fuel to 10; with less gold, the
		// no-gold window opens and returns here.
		if (state == "nofuel") {
			
			foreach (Touch touch  in  Input . touches) {
				if ( full_tank. HitTest (touch.position) && touch.phase == TouchPhase.Began ) {
					// The two gold checks are exclusive because the first branch does not change
					// gold.
					if (gold < 2) {
						no_gold_window . gameObject . SetActive ( true );
						prev_state = "nofuel";
						state = "nogold";
					}
					
					if (gold >= 2) {
						fuel = 10;
						gold -= 2;
					}
				}
				// Closing returns to the map; as with the other close buttons, any touch phase
				// counts.
				if ( close_fuel_window. HitTest (touch.position) ) {
					no_fuel_window. gameObject . SetActive ( false );
					state = "levels";
				}
				
			}
		}
		
		// Map screen: shop button, tap-to-select on release, and drag to pan.
		if (state == "levels") {
			
			foreach (Touch touch  in  Input . touches) {
				if ( open_shop_button. HitTest (touch.position) && touch.phase == TouchPhase.Began  && can_shop_button ) {
					// Asks the last tapped object to close the mission window before the shop
					// covers the map.
					if (rayhit . collider != null) rayhit . collider . gameObject . SendMessage ("CloseWindow" , mission_window , SendMessageOptions.DontRequireReceiver);
					can_shop_button = false;
					shop_window . gameObject . SetActive ( true );
					// The shop always opens on the perc tab, and OpenShop activates roots to
					// match.
					shop_state = "percs";
					StartCoroutine ("OpenShop");
					StartCoroutine ("CSB");
				}
				
				// Selection happens on release, casting from this object's own camera up to 1000
				// units; rayhit keeps the last hit for the shop button above.
				if ( touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
					ray = camera . ScreenPointToRay (touch.position);
					Physics . Raycast ( ray, out rayhit, 1000 );
					
					print (rayhit . collider);
					
					// picks up episode 
					if (rayhit.collider != null && rayhit . collider . gameObject . tag == "episode") {
						// Clear is started before missions is replaced: its foreach captures the
						// old array at its first step, so it hides the previous episode's missions
						// while the new ones fade in.
						if (cur_episode_obj != rayhit . collider . gameObject) StartCoroutine (Clear ()); 
						
							cur_episode_obj = rayhit.collider.gameObject;
							
							missions = cur_episode_obj . GetComponentsInChildren <Rigidbody> ();
						
						if ( cur_episode_obj . tag == "episode" ) {
							// The tapped episode's index against cur_episode chooses the display:
							// earlier ones have every mission open, the current one has progress
							// per mission, and later ones are all closed.
							for ( int e  = 0; e < episodes. Length; e++) {
								print (cur_episode);
								print (e);
								print (episodes [0]);
								if ( episodes [e] == cur_episode_obj)  {
									if ( e < cur_episode )  {
										print ("IF e<cur_episode");
										EpisodeComplete (episodes [e]);
									}
									if ( e == cur_episode )  {
										print ("IF e==cur_episode");
										EpisodeInProgress (episodes [e]);
									}
									if ( e > cur_episode )  {
										print ("IF e>cur_episode");
										EpisodeClosed (episodes [e]);
									}
								}
								}
							
							StartCoroutine ("PickEpisode");
							
							
						}
						
						
					}
					
					// picks up misiion
					if ( rayhit.collider != null && rayhit . collider . gameObject . name == "mission" ) {
						
						// Moves the camera to the tapped point, offset 4 along z, then applies the
						// usual clamp.
						cam . transform.position = new Vector3 (rayhit.point.x, cam . transform.position . y, cam . transform.position . z);
						cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, rayhit.point.z + 4);
						if ( !(cam . transform.position . x <= 25) ) {
							cam . transform.position = new Vector3 (25, cam . transform.position . y, cam . transform.position . z);
						}
						if ( !(cam . transform.position . x >= -25) ) {
							cam . transform.position = new Vector3 (-25, cam . transform.position . y, cam . transform.position . z);
						}
						if ( !(cam . transform.position . z <= 10) ) {
							cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, 10);
						}
						if ( !(cam . transform.position . z >= -10) ) {
							cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, -10);
						}
						
						// The mission object receives the mission window; handling the message is
						// optional.
						rayhit . collider . gameObject . SendMessage ("OpenState" , mission_window , SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if ( touch.phase == TouchPhase.Moved) {
					 // scroll
					cam . transform.position = new Vector3 (cam . transform.position . x - Mathf.Lerp (0 , touch.deltaPosition.x , scroll_speed * Time . deltaTime), cam . transform.position . y, cam . transform.position . z);
					// Pans opposite to the finger; Lerp clamps t to 1, so each move is
					// deltaPosition * scroll_speed * deltaTime, capped at the full delta. Example:
					// 20 px, speed 1, 0.02 s moves 0.4.
					cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, cam . transform.position . z - Mathf.Lerp (0 , touch.deltaPosition.y , scroll_speed * Time . deltaTime));
					
					
					if ( !(cam . transform.position . x <= 25) ) {
						cam . transform.position = new Vector3 (25, cam . transform.position . y, cam . transform.position . z);
					}
					if ( !(cam . transform.position . x >= -25) ) {
						cam . transform.position = new Vector3 (-25, cam . transform.position . y, cam . transform.position . z);
					}
					if ( !(cam . transform.position . z <= 10) ) {
						cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, 10);
					}
					if ( !(cam . transform.position . z >= -10) ) {
						cam . transform.position = new Vector3 (cam . transform.position . x, cam . transform.position . y, -10);
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Re-enables the shop button 0.5 s after it was last used.
	/// </summary>
	public IEnumerator CSB ()
		{
		
		yield return new WaitForSeconds (0.5f);
		can_shop_button = true;
		
	}
	
	
	/// <summary>
	/// Builds the shop wheels once, guarded by shop_open, then shows the root for the current
	/// shop_state and switches state to "shop". The parallel arrays (weapons_guis, weapons_costs,
	/// weapons_for_gold, have_weapons, percs_guis, percs_sum, have_percs) are written by index, so
	/// each must be at least as long as its source array.
	/// </summary>
	public virtual void OpenShop ()
		{
		if (!shop_open) {
			shop_open = true;
			// instantiate all  weapons
			for ( int w = 0; w < weapons. Length; w++) {
				
				// Each weapon widens the drag range by 0.272727.
				max_pos_x -= 0.272727f;
				
				// Icons are laid out 0.3 apart on x, matching the -w * 0.3 snap target in Update.
				temp_weapon_gui = (GameObject)Instantiate ( weapon_gui_prefab , new Vector3 (0 + 0.3f * w, 0, 1), Quaternion . identity  );
				// A temporary weapon instance is created far from the view so its weapon component
				// can supply icon, cost and currency; it is destroyed right after.
				temp_weapon_obj = (GameObject)Instantiate ( weapons [w] , new Vector3 (100f, 100f, 200f), Quaternion . identity  );
				temp_weapon_gui . guiTexture.texture = temp_weapon_obj . GetComponentInChildren <weapon> (). weapon_ico;
				weapons_costs [w] = (int)temp_weapon_obj . GetComponentInChildren <weapon> (). weapon_cost;
				weapons_for_gold [w] = temp_weapon_obj . GetComponentInChildren <weapon> (). weapon_for_gold;
				// Ownership is reloaded from PlayerPrefs, which already includes weapon 0 from
				// Awake.
				have_weapons [w] = PlayerPrefs . GetInt ("weapon"+(w).ToString ());
				Destroy (temp_weapon_obj);
				weapons_guis [w] = temp_weapon_gui;
				temp_weapon_gui . transform.parent = weapons_privot;
				
			}
			
			// instantiate all  percs
			for ( int p = 0; p < percs. Length; p++) {
				
				temp_perc = (GameObject)Instantiate ( percs [p] , new Vector3 (0 + 0.3f * p, 0, 1), Quaternion . identity  );
				percs_guis [p] = temp_perc;
				temp_perc . transform.parent = percs_root;
				// The perc's child GUIText shows its owned count.
				percs_sum [p] = temp_perc . GetComponentInChildren <GUIText> ();
				have_percs [p] = PlayerPrefs . GetInt ("perc"+(p).ToString ());
				percs_sum [p]. text = have_percs [p]. ToString ();
				
			}
			}
		
		if (shop_state == "weapons") {
			percs_root . gameObject . SetActive ( false );
			weapons_privot . gameObject . SetActive ( true );
			money_root . gameObject . SetActive ( false );
		}
		
		if (shop_state == "percs") {
			percs_root . gameObject . SetActive ( true );
			weapons_privot . gameObject . SetActive ( false );
			money_root . gameObject . SetActive ( false );
		}
		
		if (shop_state == "money") {
			weapons_privot . gameObject . SetActive ( false );
			percs_root . gameObject . SetActive ( false );
			money_root . gameObject . SetActive ( true );
		}
		
		// Set last, so touch handling for the shop starts only after the wheels exist.
		state = "shop";
		
		}
	
	/// <summary>
	/// Grants one fuel unit and, if the tank is still not full, moves the deadline 5 minutes later.
	/// Once fuel reaches 10 the deadline stays put, and LevelLoading restarts it from the current
	/// time when the tank is next used.
	/// </summary>
	public virtual void AddFuel ()
		{
		fuel ++;
		if (fuel < 10) {
			
			need_minute += 5;
			// Minute overflow is carried by rebuilding the time at minute 0 and adding the
			// minutes: 14:58 plus 5 gives need_minute 63, then 14:00 + 63 min = 15:03, with any
			// hour, day, month or year rollover handled by DateTime.
			if (need_minute > 59) {
				System.DateTime next = new System.DateTime (need_year, need_month, need_day, need_hour, 0, need_second).AddMinutes (need_minute);
				need_year = next.Year;
				need_month = next.Month;
				need_day = next.Day;
				need_hour = next.Hour;
				need_minute = next.Minute;
			}
			print ("pluse 5 min");
		}
		
		}
	
	/// <summary>
	/// Starts a level if fuel allows: with none left it opens the no-fuel window; otherwise it
	/// fades the red indicator in, spends one unit, fades it out, saves deadline and fuel, then
	/// loads the level.
	/// </summary>
	public virtual IEnumerator  LevelLoading ( int lev  )
		{
		if (fuel == 0) {
			state = "nofuel";
			no_fuel_window . gameObject . SetActive ( true );
			cur_min = System . DateTime.Now.Minute;
			cur_sec = System . DateTime.Now.Second;
		}
		if (fuel > 0) {
			// open bottom fuel indicator
			for ( int e = 0; e < 10; e++) {
				// Ten steps of 0.1 alpha, 0.01 s apart.
				Color fuel_color = fuel_red . color;
				fuel_color.a += 0.1f;
				fuel_red . color = fuel_color;
				yield return new WaitForSeconds (0.01f);
			}
			
			// Only a full tank starts a new 5-minute refill countdown; a partly empty tank keeps
			// its running deadline.
			if (fuel == 10) {
				
				System.DateTime next = System . DateTime.Now.AddMinutes (5);
				need_year = next.Year;
				need_month = next.Month;
				need_day = next.Day;
				need_hour = next.Hour;
				need_minute = next.Minute;
				need_second = next.Second;
				
			}
			fuel --;
			// close bottom fuel indicator
			for ( int e = 0; e < 10; e++) {
				Color fuel_color = fuel_red . color;
				fuel_color.a -= 0.1f;
				fuel_red . color = fuel_color;
				yield return new WaitForSeconds (0.01f);
			}
			
			// Deadline and fuel are saved before the scene change so Awake restores them after the
			// load.
			PlayerPrefs . SetInt ("Year" , need_year);
			PlayerPrefs . SetInt ("Month" , need_month);
			PlayerPrefs . SetInt ("Day" , need_day);
			PlayerPrefs . SetInt ("Hour" , need_hour);
			PlayerPrefs . SetInt ("Minute" , need_minute);
			PlayerPrefs . SetInt ("Second" , need_second);
			
			PlayerPrefs . SetInt ("Fuel" , fuel);
			Application . LoadLevel (lev);
			
		}
		
		}
	
	/// <summary>
	/// All missions of the shown episode are opened; ep is not read, so missions must already hold
	/// this episode's missions.
	/// </summary>
	public virtual void EpisodeComplete ( GameObject ep )
		{
		print ("Episode Complete");
		foreach (Rigidbody m in missions) m . SendMessage ("Open" , SendMessageOptions.DontRequireReceiver);
		}
	
	/// <summary>
	/// Missions before cur_mission are opened, the one at cur_mission is marked in progress, and
	/// later ones are closed.
	/// </summary>
	public virtual void EpisodeInProgress ( GameObject ep )
		{
		print ("Episode In Progress");
		for ( int m = 0; m < missions. Length; m++) {
			if ( m < cur_mission )  missions [m]. SendMessage ("Open" , SendMessageOptions.DontRequireReceiver);
			if ( m == cur_mission )  {
				print ("Mission In Progress");
				missions [m]. SendMessage ("InProgress" , SendMessageOptions.DontRequireReceiver);
			}
			if ( m > cur_mission )  missions [m]. SendMessage ("Close" , SendMessageOptions.DontRequireReceiver);
		}
		}
	
	/// <summary>
	/// All missions of the shown episode are closed.
	/// </summary>
	public virtual void EpisodeClosed ( GameObject ep )
		{
		print ("Episode Closed");
		foreach (Rigidbody m in missions) m . SendMessage ("Close" , SendMessageOptions.DontRequireReceiver);
		}
	
	/// <summary>
	/// Reveals missions one after another: each gets its collider enabled and its alpha stepped 0,
	/// 0.1 ... 0.9 over ten 0.01 s waits.
	/// </summary>
	public virtual IEnumerator  PickEpisode (  )
		{
		
		foreach (Rigidbody m in missions) {
			for ( float e = 0; e < 10; e++) {
				m . collider.enabled = true;
				m . renderer.material.SetColor ( "_Color" , new Color (1f, 1f, 1f, e / 10f) );
				yield return new WaitForSeconds (0.01f);
			}
			}
		}
	
	/// <summary>
	/// Hides the missions array as it was when started, one mission per 0.01 s, after stopping any
	/// reveal still running.
	/// </summary>
	public virtual IEnumerator  Clear (  )
		{
		print ("CLEAR");
		// Stopping by name works because PickEpisode is always started by name.
		StopCoroutine ("PickEpisode");
		foreach (Rigidbody m in missions) {
			m . collider.enabled = false;
			m . renderer.material.SetColor ( "_Color" , new Color (1f, 1f, 1f, 0f) );
			yield return new WaitForSeconds (0.01f);
		}
		
		}
	
}
