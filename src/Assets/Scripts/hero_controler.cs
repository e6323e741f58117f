/*
 * Player controller for a touch-driven shooter. Awake finds the GUI textures, camera and manager
 * objects by tag and by child path. Each frame, Update turns touches into look input, reload, perk
 * use, manual shooting and weapon switching; it also watches animator layer 1 for reload states,
 * raycasts along the camera view to aim and auto-fire, and pulls the camera in front of obstacles.
 * FixedUpdate moves the rigidbody from the joystick and smooths the look target that Update builds
 * up in temp_rot_vactor into body yaw and clamped pivot pitch. The remaining public methods are
 * message targets: the equip and perk setters must run before Init_Weapon and Init_percs, which
 * act on those values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class hero_controler : MonoBehaviour {
	/// <summary>
	/// Set by Pause and cleared by Play; while true, Update and FixedUpdate do nothing.
	/// </summary>
	public bool pause;
	private Animator anim;
	public GameObject joy;
	public Transform GUI_Obj;
	public UMJDemo_Joystick move_joy_new;
	public GUITexture reload_button;
	/// <summary>
	/// True from a reload touch or AutoReload until a reload animation state starts its exit
	/// transition; while true, further reload touches are ignored.
	/// </summary>
	private bool reload;
	private GUITexture shoot_button;
	private GUITexture hirt_effect;
	private GUITexture endlevel_button;
	private GUITexture maxpower_button;
	private GUITexture infbullets_button;
	private GUITexture godmode_button;
	private GUITexture killall_button;
	public GameObject god_mode_effect;
	public GameObject max_power_effect;
	public GameObject max_bulets_effect;
	public GameObject kill_all_effect;
	private GameObject temp_effect_object;
	public AudioClip[] percs_audio;
	private Vector2 start_touch_pos;
	private int toch_id;
	private bool move_enable;
	private Vector2 move_delta;
	/// <summary>
	/// Smoothed look angles in degrees: x is yaw applied to the rigidbody, y is pitch applied to
	/// camera_privot.
	/// </summary>
	private Vector2 move_rotation;
	/// <summary>
	/// Copy of speedrotation taken in Awake, restored whenever no touch is on the shoot button.
	/// Shooting doubles speedrotation, and speedrotation is the SmoothDamp time, so aim follows
	/// more slowly while firing.
	/// </summary>
	private float speedrotation_norm;
	public float speed_move = 0.5f;
	public float speedrotation = 100;
	/// <summary>
	/// Scales touch deltas and mouse axes before they are added to the look target; replaced by
	/// newsec.
	/// </summary>
	public float secvensety = 1;
	private Transform camera_privot;
	private float angle;
	public GameObject cam;
	private RaycastHit hit;
	/// <summary>
	/// Either "manual" (shoot button) or "auto" (fire when the aim ray hits an enemy); loaded from
	/// PlayerPrefs in Awake and changed by tupecontrol.
	/// </summary>
	private string tupe_control = "manual";
	private RaycastHit cam_hit;
	public GUITexture[] weapons_gui;
	public GameObject[] equp_weapons;
	private GameObject cur_weapon;
	public Transform weapon_position;
	private string weapon_c = "handgun";
	/// <summary>
	/// Hashes of layer 1 state names, compared against anim_state in Update.
	/// </summary>
	private int idle_gun_anim;
	private int reload_gun_anim;
	private int reload_shootgun_anim;
	private int reload_rifle_anim;
	public Transform camera_zoom;
	public float camsmooth = 1;
	private Transform cam_start_pos;
	public bool dead;
	private GameObject Game_Manager;
	public int endlevel_ind;
	public int maxpower_ind;
	public int infbullets_ind;
	public int godmode_ind;
	public int kill_all_ind;
	public float health = 100;
	private float health_eff = 1.0f;
	public int startweapon = 1;
	/// <summary>
	/// While true, damage reduces sheeld_ind instead of health; cleared once sheeld_ind reaches
	/// zero or below.
	/// </summary>
	public bool sheeld;
	public float sheeld_ind = 100;
	public bool god_mode;
	/// <summary>
	/// Velocity carried between SmoothDamp calls; it must persist across frames for the smoothing
	/// to work.
	/// </summary>
	private Vector3 curspeed = Vector3.zero;
	/// <summary>
	/// Look target built up from touch and mouse deltas; x is yaw, y is pitch. FixedUpdate writes
	/// the pitch clamp back into it so the target cannot run past the limits.
	/// </summary>
	private Vector3 temp_rot_vactor = Vector3.zero;
	/// <summary>
	/// Makes ReloadSound fire once per reload; cleared when the sound is sent and set again when
	/// the reload completes.
	/// </summary>
	private bool reloadsound = true;
	public AudioClip[] Hits_Sounds;
	public AudioClip Weapon_change_sound;
	public AudioClip die_sound;
	private Transform health_bar;
	private Transform sheeld_bar;
	public int t;
	private GameObject instantiater;
	public Collider[] enemys_around;
	/// <summary>
	/// Marks that Shoot has been sent and an EndShot is still owed; end_shot_touch_id remembers
	/// which finger started it.
	/// </summary>
	private bool can_end_shot;
	private int end_shot_touch_id;
	private int anim_state;
	/// <summary>
	/// Aim ray origin for this frame: it starts at the camera position and is lerped toward
	/// camera_zoom or camera_normal_pos before the raycast.
	/// </summary>
	private Vector3 cam_pos;
	
	public void Awake ()
	{
		// A saved control type overrides the "manual" default.
		if(PlayerPrefs.HasKey("tupe_control"))
			tupe_control = PlayerPrefs.GetString("tupe_control");
		GUI_Obj = GameObject.FindGameObjectWithTag("GUI").transform;
		move_joy_new = GUI_Obj.Find("Controllers").GetComponentInChildren<UMJDemo_Joystick>();
		reload_button = GUI_Obj.Find("Reload_button").guiTexture;
		shoot_button = GUI_Obj.Find("shoot_button").guiTexture;
		// In auto mode firing comes from the raycast, so the shoot button is hidden.
		if(tupe_control == "auto") shoot_button.gameObject.SetActive(false);
		hirt_effect = GUI_Obj.Find("hirt_effect").guiTexture;
		endlevel_button = GUI_Obj.Find("endlevel_gui").guiTexture;
		maxpower_button = GUI_Obj.Find("maxpower_gui").guiTexture;
		infbullets_button = GUI_Obj.Find("infbullets_gui").guiTexture;
		godmode_button = GUI_Obj.Find("god_gui").guiTexture;
		killall_button = GUI_Obj.Find("killall_gui").guiTexture;
		speedrotation_norm = speedrotation;
		anim = GetComponent<Animator>();
		camera_privot = transform.Find("camera_privot");
		camera_zoom = transform.FindChild("camera_privot/camera_zoom");
		health_bar = transform.FindChild("camera_privot/Main Camera/health_bar");
		sheeld_bar = transform.FindChild("camera_privot/Main Camera/sheeld_bar");
		instantiater = GameObject.FindGameObjectWithTag("instantiater");
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		Game_Manager = GameObject.FindGameObjectWithTag("manager");
		idle_gun_anim = Animator.StringToHash("weapons.idle_gun");
		reload_gun_anim = Animator.StringToHash("weapons.reload_gun");
		reload_shootgun_anim = Animator.StringToHash("weapons.reload_shootgun");
		reload_rifle_anim = Animator.StringToHash("weapons.reload_rifle");
		cam_start_pos = transform.FindChild("camera_privot/camera_normal_pos");
		// Writes into slots 0 to 2, so the inspector array needs at least three elements.
		weapons_gui[0] = GUI_Obj.Find("1_gun").guiTexture;
		weapons_gui[1] = GUI_Obj.Find("2_gun").guiTexture;
		weapons_gui[2] = GUI_Obj.Find("3_gun").guiTexture;
	}
	
	public void Update ()
	{
		if(dead == false && pause == false){
		// Read once per frame from animator layer 1 and used by the reload checks after the touch
		// loop.
		anim_state = anim.GetCurrentAnimatorStateInfo(1).nameHash;
		cam_pos = cam.transform.position;
		foreach(Touch touch in Input.touches) {
		// Only touches on the right half of the screen steer the view. For example, on a screen
		// 1080 wide, a touch at x=700 moving 10 pixels right with secvensety 1 adds 10 to the yaw
		// target; an upward drag lowers y.
		if(touch.position.x > Screen.width / 2) {
			temp_rot_vactor.x += touch.deltaPosition.x * secvensety;
		temp_rot_vactor.y -= touch.deltaPosition.y * secvensety;
		}
		// A reload starts only on the Began phase and only when none is already running.
		if(reload_button.HitTest(touch.position) && touch.phase == TouchPhase.Began && reload == false) {reload = true; anim.SetBool("reload_gun",true);}
		// Each perk button acts on a Began touch: it reports the perk to the manager, lowers its
		// count and hides itself. End level also asks the manager for Win.
		if(endlevel_button.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
						Game_Manager.SendMessage("UsePerk","end_level",SendMessageOptions.DontRequireReceiver);
						endlevel_ind -= 1;
						Game_Manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);
						endlevel_button.gameObject.SetActive(false);
			}
		if(maxpower_button.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
						Game_Manager.SendMessage("UsePerk","max_demage",SendMessageOptions.DontRequireReceiver);
						audio.PlayOneShot(percs_audio[0]);
						maxpower_ind -= 1;
						temp_effect_object = Instantiate(max_power_effect,transform.position + new Vector3(0,10,0),Quaternion.identity) as GameObject;
						temp_effect_object.transform.parent = transform;
						print("GetMouseButton");
						// BroadcastMessage reaches this object and its children, which includes
						// the weapon instances parented under weapon_position.
						gameObject.BroadcastMessage("MaxPower",SendMessageOptions.DontRequireReceiver);
						maxpower_button.gameObject.SetActive(false);
			}
		if(infbullets_button.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
						Game_Manager.SendMessage("UsePerk","inf_bullets",SendMessageOptions.DontRequireReceiver);
						audio.PlayOneShot(percs_audio[1]);
						temp_effect_object = Instantiate(max_bulets_effect,transform.position + new Vector3(0,10,0),Quaternion.identity) as GameObject;
						temp_effect_object.transform.parent = transform;
						infbullets_ind -= 1;
						gameObject.BroadcastMessage("InfinityBullets",SendMessageOptions.DontRequireReceiver);
						infbullets_button.gameObject.SetActive(false);
			}
		if(godmode_button.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
						Game_Manager.SendMessage("UsePerk","god_mode",SendMessageOptions.DontRequireReceiver);
						audio.PlayOneShot(percs_audio[2]);
						temp_effect_object = Instantiate(god_mode_effect,transform.position + new Vector3(0,10,0),Quaternion.identity) as GameObject;
						temp_effect_object.transform.parent = transform;
						godmode_ind -= 1;
						// Once set, AddDemage skips both shield and health loss; nothing shown
						// here clears it.
						god_mode = true;
						godmode_button.gameObject.SetActive(false);
			}
		if(killall_button.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
						Game_Manager.SendMessage("UsePerk","kill_all",SendMessageOptions.DontRequireReceiver);
						audio.PlayOneShot(percs_audio[3]);
						temp_effect_object = Instantiate(kill_all_effect,transform.position ,Quaternion.identity) as GameObject;
						temp_effect_object.transform.parent = transform;
						kill_all_ind -= 1;
						killall_button.gameObject.SetActive(false);
						// AllDead shows the button again after 2 seconds if kill_all_ind is still
						// above zero.
						StartCoroutine("AllDead");
			}
			if(tupe_control == "manual"){
		// Shoot targets hit.point, which still holds the previous frame's raycast because the new
		// ray is cast after this loop.
		if(shoot_button.HitTest(touch.position)) {
				end_shot_touch_id = touch.fingerId;
				    can_end_shot = true;
				    cam_pos = Vector3.Lerp(cam_pos,camera_zoom.position,Time.deltaTime * camsmooth);
				    gameObject.BroadcastMessage("Shoot",hit.point,SendMessageOptions.DontRequireReceiver);
				    //starting shooting;
				    speedrotation = speedrotation_norm * 2;
		}
			 else {
		    // This branch runs for every touch not on the button, so with two fingers down the
		    // speedrotation left after the loop comes from the last touch processed.
		    cam_pos = Vector3.Lerp(cam_pos,cam_start_pos.position,Time.deltaTime * camsmooth);
		    speedrotation = speedrotation_norm;
		    //end shooting;
		}
					if(can_end_shot){
						// Because && binds tighter than ||, EndShot is sent in three cases: a
						// touch ends on the button, a touch is canceled on the button, or the
						// remembered finger has slid off the button.
						if((touch.phase == TouchPhase.Ended && shoot_button.HitTest(touch.position)) || touch.phase == TouchPhase.Canceled && shoot_button.HitTest(touch.position) || touch.fingerId == end_shot_touch_id && shoot_button.HitTest(touch.position) == false){print(end_shot_touch_id);
							can_end_shot = false;
					 		gameObject.BroadcastMessage("EndShot",hit.point,SendMessageOptions.DontRequireReceiver);
						}
					}
		}
		// The loop index also selects the weapons_gui slot, so weapons_gui must be at least as
		// long as equp_weapons. A switch hides the current weapon, shows the chosen one, and sets
		// the animator so that exactly one of gun, shootgun or rifle is true.
		for(var i=0;i < equp_weapons.Length;i++){
			 if(weapons_gui[i].HitTest(touch.position) && touch.phase== TouchPhase.Began && equp_weapons[i] != null){
				audio.PlayOneShot(Weapon_change_sound);
				if(cur_weapon != null) cur_weapon.SetActive(false);
				equp_weapons[i].SetActive(true);
				cur_weapon = equp_weapons[i];
					weapon_c = cur_weapon.GetComponentInChildren<weapon>().weapon_class;
					if(weapon_c == "handgun") {
						anim.SetBool("shootgun",false); 
						anim.SetBool("rifle",false);
						anim.SetBool("gun",true);
					}
					if(weapon_c == "shootgun") {
						anim.SetBool("rifle",false); 
						anim.SetBool("gun",false);
						anim.SetBool("shootgun",true);
					}
					if(weapon_c == "rifle") {
						anim.SetBool("gun",false); 
						anim.SetBool("shootgun",false);
						anim.SetBool("rifle",true);
					}
			}
		}
		// Lifting or canceling a touch on the left half, where the joystick is, recenters the
		// joystick.
		if(touch.position.x < Screen.width / 2 && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)) {
			print("RESET JOYSTIC");
			move_joy_new.ResetJoystickPosition();
		}
		 }
		// A reload counts as finished when layer 1 is in a reload state and transitioning out. All
		// three weapon classes share the single "reload_gun" bool, so each case clears that same
		// bool.
		if(anim_state == reload_gun_anim && anim.IsInTransition(1)) {
			gameObject.BroadcastMessage("Reload",SendMessageOptions.DontRequireReceiver);
			reload = false;
			reloadsound = true;
			anim.SetBool("reload_gun",false);
		}
		if(anim_state == reload_shootgun_anim && anim.IsInTransition(1)) {
			gameObject.BroadcastMessage("Reload",SendMessageOptions.DontRequireReceiver);
			reload = false;
		reloadsound = true;
			anim.SetBool("reload_gun",false);
		}
		if(anim_state == reload_rifle_anim && anim.IsInTransition(1)) {
			gameObject.BroadcastMessage("Reload",SendMessageOptions.DontRequireReceiver);
			reload = false;
		reloadsound = true;
			anim.SetBool("reload_gun",false);
		}
		// While the reload state plays without a transition, the sound is requested once, guarded
		// by reloadsound.
		if(anim_state == reload_gun_anim && reloadsound && !anim.IsInTransition(1)){
			reloadsound = false;
		 gameObject.BroadcastMessage("ReloadSound",SendMessageOptions.DontRequireReceiver);
		}
		if(anim_state == reload_shootgun_anim && reloadsound && !anim.IsInTransition(1)){
			reloadsound = false;
		 gameObject.BroadcastMessage("ReloadSound",SendMessageOptions.DontRequireReceiver);
		}
		if(anim_state == reload_rifle_anim && reloadsound && !anim.IsInTransition(1)) {
			reloadsound = false;
			gameObject.BroadcastMessage("ReloadSound",SendMessageOptions.DontRequireReceiver);
		}
		// The ray goes from cam_pos along the camera's forward direction; when it hits nothing,
		// hit.collider is null, which the auto branch checks.
		Physics.Raycast(cam_pos,cam.transform.TransformDirection(Vector3.forward),out hit);	// RayCast;
		// Auto mode fires every frame the ray rests on an enemy-tagged collider, and sends EndShot
		// once when the ray leaves it.
		if(tupe_control == "auto" )
		{
				if(hit.collider != null) {
					if(hit.collider.gameObject.tag == "enemy") {
					  can_end_shot = true;
					 cam_pos = Vector3.Lerp(cam_pos,camera_zoom.position,Time.deltaTime * camsmooth);
					 	gameObject.BroadcastMessage("Shoot",hit.point,SendMessageOptions.DontRequireReceiver);	
					} else if(can_end_shot) { can_end_shot = false; gameObject.BroadcastMessage("EndShot",hit.point,SendMessageOptions.DontRequireReceiver);}
					}
					if(hit.collider == null || hit.collider.gameObject.tag != "enemy"){	
		    		cam_pos = Vector3.Lerp(cam_pos,cam_start_pos.position,Time.deltaTime * camsmooth);
					}
			} // Raycast Cmera aim;
			
			// In the editor, the Fire1 button stands in for the shoot button.
			if(Application.isEditor){
			if(Input.GetButton("Fire1")){
				 cam_pos = Vector3.Lerp(cam_pos,camera_zoom.position,Time.deltaTime * camsmooth);
				gameObject.BroadcastMessage("Shoot",hit.point,SendMessageOptions.DontRequireReceiver);
				}
				else {
		    cam_pos = Vector3.Lerp(cam_pos,cam_start_pos.position,Time.deltaTime * camsmooth);
		}
			if(Input.GetButtonUp("Fire1")) gameObject.BroadcastMessage("EndShot",hit.point,SendMessageOptions.DontRequireReceiver);
				}
			Debug.DrawRay(camera_zoom.position,cam.transform.TransformDirection(Vector3.back) * 30,Color.green);
			// Camera collision: a ray runs 30 units back from the zoom point, and if it hits
			// something the camera is placed 2 units in front of the hit along the hero's forward
			// direction.
			if(Physics.Raycast(camera_zoom.position,cam.transform.TransformDirection(Vector3.back),out cam_hit,30))
		cam.transform.position = cam_hit.point + transform.TransformDirection(Vector3.forward).normalized * 2;
	}
	}
	
	public void FixedUpdate ()
	{
		if(dead == false && pause == false){
		// The joystick must be pushed past a touch force of 5 before the hero moves; below that,
		// the animator speeds are zeroed and the audio loop stops.
		if(move_joy_new.JSK_TouchForce > 5) {
			if(audio.isPlaying == false) audio.Play();
			anim.SetFloat("speed",move_joy_new.JSK_DirectionNormalized.x);
			anim.SetFloat("strafe",move_joy_new.JSK_DirectionNormalized.y);
			rigidbody.MovePosition(rigidbody.position + transform.TransformDirection(Vector3.forward) * move_joy_new.JSK_DirectionNormalized.y * speed_move);
			rigidbody.MovePosition(rigidbody.position + transform.TransformDirection(Vector3.right) * move_joy_new.JSK_DirectionNormalized.x * speed_move);
			} else { 
			if(audio.isPlaying == true) audio.Stop();
			anim.SetFloat("speed",0);
			anim.SetFloat("strafe",0);
			}

			if(Application.isEditor)
			{
				anim.SetFloat("speed",Input.GetAxis("Horizontal"));
				anim.SetFloat("strafe",Input.GetAxis("Vertical"));
				rigidbody.MovePosition(rigidbody.position + transform.TransformDirection(Vector3.forward) * Input.GetAxis("Vertical") * speed_move);
				rigidbody.MovePosition(rigidbody.position + transform.TransformDirection(Vector3.right) * Input.GetAxis("Horizontal") * speed_move);
				// Mouse deltas feed the same look target as touch drags in Update.
				temp_rot_vactor += new Vector3(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"),0) * secvensety;
			}
			// The Vector3 result is assigned to a Vector2, so z is dropped; speedrotation is the
			// smoothing time.
			move_rotation = Vector3.SmoothDamp(new Vector3(move_rotation.x,move_rotation.y,0),temp_rot_vactor,ref curspeed,speedrotation);
			rigidbody.MoveRotation(Quaternion.Euler(new Vector3 (0, move_rotation.x, 0)));
			var angles = camera_privot.eulerAngles;
			angles.x = move_rotation.y;
			camera_privot.eulerAngles = angles;
			// Euler x runs from 0 to 360, so values between 180 and 320 mean looking up more than
			// 40 degrees and are snapped to 320, and values between 15 and 180 mean looking down
			// more than 15 degrees and are snapped to 15. For example, a pitch of 300 becomes 320.
			if(camera_privot.eulerAngles.x < 320 && camera_privot.eulerAngles.x > 180){
				angles = camera_privot.eulerAngles;
				angles.x = 320;
				camera_privot.eulerAngles = angles;
				move_rotation.y = 320;
				temp_rot_vactor.y = 320;
			}
			if(camera_privot.eulerAngles.x > 15 && camera_privot.eulerAngles.x < 180){
				angles = camera_privot.eulerAngles;
				angles.x = 15;
				camera_privot.eulerAngles = angles;
				move_rotation.y = 15;
				temp_rot_vactor.y = 15;
			}
		}
	}
	
	/// <summary>
	/// Each Weapon_Equpe method stores a prefab in one slot; Init_Weapon later replaces it with a
	/// live instance.
	/// </summary>
	public void Weapon_Equpe1(GameObject w1)
	{
		print("equpe_weapons1");
		equp_weapons[0] = w1;
	}
	
	public void Weapon_Equpe2(GameObject w2)
	{
		equp_weapons[1] = w2;
	}
	
	public void Weapon_Equpe3(GameObject w3)
	{
		equp_weapons[2] = w3;
	}
	
	/// <summary>
	/// Prefab references are replaced in place by instances, so a second call would clone those
	/// instances. The startweapon slot must hold a weapon, or the lines after the loop fail.
	/// </summary>
	public void Init_Weapon()
	{
		for(var i=0;i < equp_weapons.Length;i++){
			if(equp_weapons[i] != null){
				equp_weapons[i] = Instantiate(equp_weapons[i],weapon_position.position,weapon_position.rotation) as GameObject;
				weapons_gui[i].texture = equp_weapons[i].GetComponentInChildren<weapon>().weapon_gui;
				equp_weapons[i].transform.parent = weapon_position;
				equp_weapons[i].SetActive(false);
			} else {
				// Empty slots hide their icon, so they cannot be selected in Update.
				weapons_gui[i].gameObject.SetActive(false);
			}
		}
		equp_weapons[startweapon].SetActive(true);
		cur_weapon = equp_weapons[startweapon];
		weapon_c = equp_weapons[startweapon].GetComponentInChildren<weapon>().weapon_class;
		if(weapon_c == "handgun") {
						anim.SetBool("shootgun",false); 
						anim.SetBool("rifle",false);
						anim.SetBool("gun",true);
		}
		if(weapon_c == "shootgun") {
						anim.SetBool("rifle",false); 
						anim.SetBool("gun",false);
						anim.SetBool("shootgun",true);
		}
		if(weapon_c == "rifle") {
						anim.SetBool("gun",false); 
						anim.SetBool("shootgun",false);
						anim.SetBool("rifle",true);
		}
	}
	
	/// <summary>
	/// The perk setters only store counts; Init_percs decides which buttons to show from them.
	/// </summary>
	public void perks_kill_all(int k)
	{
		kill_all_ind = k;
	}
	
	public void perks_max_demage(int k)
	{
		maxpower_ind = k;
	}
	
	public void perks_end_level(int k)
	{
		endlevel_ind = k;
	}
	
	public void percs_god_mode(int k)
	{
		godmode_ind = k;
	}
	
	public void perks_inf_bulets(int k)
	{
		infbullets_ind = k;
	}
	
	public void have_sheelds(bool k)
	{
		sheeld = k;
	}
	
	/// <summary>
	/// The shield bar cutoff is 1 - sheeld_ind/100, so a full shield of 100 gives 0, with the whole
	/// bar shown.
	/// </summary>
	public void Init_percs()
	{
		if(sheeld == true) {
				sheeld_bar.gameObject.SetActive(true);
						Game_Manager.SendMessage("UsePerk","sheeld",SendMessageOptions.DontRequireReceiver);
				sheeld_bar.gameObject.renderer.material.SetFloat("_Cutoff",1-sheeld_ind/100);
		} else sheeld_bar.gameObject.SetActive(false);
		if(endlevel_ind > 0) endlevel_button.gameObject.SetActive(true);
		if(maxpower_ind > 0) maxpower_button.gameObject.SetActive(true);
		if(infbullets_ind > 0) infbullets_button.gameObject.SetActive(true);
		if(godmode_ind > 0) godmode_button.gameObject.SetActive(true);
		if(kill_all_ind > 0) killall_button.gameObject.SetActive(true);
	}
	
	public void newsec(float sec)
	{
		secvensety = sec;
	}
	
	public void tupecontrol(string tupe)
	{
		tupe_control = tupe;
		// The choice is saved so that Awake restores it in the next session.
		PlayerPrefs.SetString("tupe_control",tupe);
		if(tupe_control == "auto") shoot_button.gameObject.SetActive(false);
		if(tupe_control == "manual") shoot_button.gameObject.SetActive(true);
	}
	
	public void Pause ()
	{
		pause = true;
		// An animator speed of 0 freezes animation, including the reload state checks in Update.
		anim.speed = 0;
		audio.Pause();
	}
	
	public void Play()
	{
		pause = false;
		anim.speed = 1;
		audio.Play();
	}
	
	/// <summary>
	/// The hit sound plays even in god mode. The shield takes the whole hit, and any excess is
	/// lost: with a shield of 10 and a hit of 30, the shield ends at -20, switches off, and health
	/// is unchanged.
	/// </summary>
	public void AddDemage (float dem)
	{
		audio.PlayOneShot(Hits_Sounds[Random.Range(0,Hits_Sounds.Length)]);
		if(god_mode == false) {
		if(sheeld == true) {
			sheeld_ind -= dem;
			sheeld_bar.gameObject.renderer.material.SetFloat("_Cutoff",1-sheeld_ind/100);
			if(sheeld_ind <= 0) sheeld = false;
		} else {
		health -= dem;
		// A health of 70 gives a cutoff of 0.3.
		health_bar.gameObject.renderer.material.SetFloat("_Cutoff",1-health/100);
			}
		}
		// Below 50 health, each hit deepens the overlay by 1/dem: a hit of 20 adds 0.05 to alpha.
		if(health < 50) {
			Color hirt_color = hirt_effect.color;
			hirt_color.a += 1.0f / dem;
			hirt_effect.color = hirt_color;
		}
		// The dead flag keeps the death sound and manager message from repeating on later hits.
		if(health <= 0 && dead == false) {
			audio.PlayOneShot(die_sound);
				dead = true;
				anim.SetBool("dead",true);
		Game_Manager.SendMessage("dead",true,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Dead()
	{
			audio.PlayOneShot(die_sound);
			dead = true;
		anim.SetBool("dead",true);
		// The manager receives false here, while death from damage sends true.
		Game_Manager.SendMessage("dead",false,SendMessageOptions.DontRequireReceiver);
	}
	
	public IEnumerator AllDead()
	{
		// Every collider within 200 units that is not tagged Player receives 100000 damage;
		// objects with no AddDemage receiver are skipped without error.
		enemys_around = Physics.OverlapSphere(transform.position,200);
		foreach (var i_enemy in enemys_around)
		if(i_enemy.gameObject.tag != "Player")
		i_enemy.gameObject.SendMessage("AddDemage",100000,SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(2);
		if(kill_all_ind > 0) killall_button.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clears nearby enemies the same way as AllDead, then after half a second revives the hero
	/// with full health and no hurt overlay. The shield is not restored.
	/// </summary>
	public IEnumerator UnDead () {
		// Kill all enemyes;
		enemys_around = Physics.OverlapSphere(transform.position,200);
		foreach (var i_enemy in enemys_around)
		if(i_enemy.gameObject.tag != "Player")
		i_enemy.gameObject.SendMessage("AddDemage",100000,SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.5f);
		//reset all;
		dead = false;
		anim.SetBool("dead",false);
		Color hirt_color = hirt_effect.color;
		hirt_color.a = 0;
		hirt_effect.color = hirt_color;
		health = 100;
		health_bar.gameObject.renderer.material.SetFloat("_Cutoff",1-health/100);
	}
	
	/// <summary>
	/// Unlike the reload touch, this starts a reload even while one is already running.
	/// </summary>
	public void AutoReload()
	{
		print("Function Autoreload");
		// Do reload func;
		reload = true;
		anim.SetBool("reload_gun",true);
	}
	
}
