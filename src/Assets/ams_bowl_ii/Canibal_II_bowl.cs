/*
 * Drives a melee enemy that chases the object tagged "Player", attacks within 15 units and, while
 * within 60 units and in front of the player, draws a screen indicator pointing towards it. It
 * starts after a random delay or, with wait_player set, once a raycast towards the player hits it.
 * Update stores the distance, direction and angle to the player in fields that OnGUI and wait
 * read. StartFireRoot sends it burning to a random spawn point and ends in Dead; every kill makes
 * it a ragdoll destroyed six seconds later.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Canibal_II_bowl : MonoBehaviour
{
	public virtual void Main ()
	{
	}

	public bool pause;

	/// <summary>
	/// When true, wait polls a raycast each second instead of starting after a random delay.
	/// </summary>
	public bool wait_player;

	private RaycastHit rayhit;

	private NavMeshAgent agent;

	private Animator anim;

	private GameObject target;

	private bool run;

	private int hirt1_anim;

	private int hirt1_null;

	public int health = 100;

	public float index_anim = 5;

	private Vector3 ragdoll_forse_dir;

	public float weapon_force = 10;

	public bool dead;

	public Rigidbody[] ragdoll_colliders;

	public Collider[] hit_colliders;

	private int hit1;

	private int hit2;

	private int hit3;

	private int hit4;

	private int hit5;

	private int hit6;

	private int hit7;

	private bool can_hit = true;

	private int run_anim_ind;

	public int strong = 10;

	private bool headshoot;

	private GameObject gamemanager;

	public AudioClip[] die_sounds;

	public AudioClip[] headshoot_sounds;

	public AudioClip[] hit_sounds;

	public AudioClip[] skream_sounds;

	public AudioClip step_sound;

	private float dist;

	private Vector3 rel_dir;

	private Vector3 trans_pos;

	/// <summary>
	/// Set by Update and read by OnGUI to decide whether the indicator is drawn.
	/// </summary>
	private bool am_is_here;

	private float angle_to;

	public Texture enemy_ind;

	public GameObject fire_particles;

	private GameObject temp_fire;

	private GameObject[] spawm_points;

	/// <summary>
	/// While true the chase branch of Update is skipped and the agent heads for a spawn point
	/// instead.
	/// </summary>
	private bool infire;

	public AudioClip fire_scream;

	public void Awake ()
	{
		anim = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		target = GameObject.FindGameObjectWithTag("Player");
		ragdoll_colliders = gameObject.GetComponentsInChildren<Rigidbody>();
		gamemanager = GameObject.FindGameObjectWithTag("manager");
		// Reads the Player found above, so one must exist when Awake runs.
		print(Vector3.Distance(target.transform.position, transform.position));
		hirt1_anim = Animator.StringToHash("hirts.Hirts");
		hirt1_null = Animator.StringToHash("hirts.null");
		hit1 = Animator.StringToHash("Base Layer.hit1");
		hit2 = Animator.StringToHash("Base Layer.hit2");
		hit3 = Animator.StringToHash("Base Layer.hit3");
		hit4 = Animator.StringToHash("Base Layer.hit4");
		hit5 = Animator.StringToHash("Base Layer.hit5");
		hit6 = Animator.StringToHash("Base Layer.hit6");
		hit7 = Animator.StringToHash("Base Layer.hit7");
		run_anim_ind = Animator.StringToHash("Base Layer.Runs");
		StartCoroutine("wait");
	}

	public void Update ()
	{
		if (!(dead) && !(pause) && !(infire))
		{
			// Refreshed each active frame; wait's raycast reads these fields, so they keep their
			// last values while paused, dead or on fire.
			trans_pos = transform.position;
			rel_dir = target.transform.position - trans_pos;
			dist = Vector3.Distance(target.transform.position, trans_pos);
			if (dist < 60)
			{
				// Signed angle in degrees, -180 to 180, between the player's forward and the
				// direction to this enemy around world up: Atan2 of the up part of their cross
				// product and their dot product. An enemy straight ahead gives 0, one directly to
				// the player's right gives 90.
				angle_to = Mathf.Atan2(Vector3.Dot(Vector3.up, Vector3.Cross(target.transform.TransformDirection(Vector3.forward), rel_dir.normalized)), Vector3.Dot(target.transform.TransformDirection(Vector3.forward), rel_dir.normalized)) * Mathf.Rad2Deg;
				print(rel_dir);
				print(angle_to);
				// Shown only for angles strictly between -90 and 90, that is when the enemy is in
				// front of the player.
				if (!(angle_to >= 90) && !(angle_to <= -90)) am_is_here = true;
				else am_is_here = false;
			}
			else am_is_here = false;
			if (run)
			{
				// Every running frame forces the run animation and hands movement back to the
				// agent, undoing the root motion set by Demage.
				anim.SetBool("idle_run", true);
				anim.applyRootMotion = false;
				if (anim.GetCurrentAnimatorStateInfo(0).nameHash == run_anim_ind && !audio.isPlaying)
				{
					print("run5555555555555555555555555");
					audio.Play();
				}
				else if (anim.GetCurrentAnimatorStateInfo(0).nameHash != run_anim_ind && audio.isPlaying)
				{
					print("stop0000000000000000000000000000");
					audio.Stop();
				}
				if (Vector3.Distance(target.transform.position, transform.position) < 15)
				{
					agent.Stop(true);
					agent.SetDestination(target.transform.position);
					anim.SetBool("idle_run", false);
					anim.SetBool("hits", true);
					// Each check starts Hit only when its state is fully entered and can_hit is
					// set; clearing can_hit keeps that state from starting Hit again.
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit1 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit2 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit3 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit4 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit5 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit6 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit7 && can_hit == true && !(anim.IsInTransition(0)))
					{
						can_hit = false;
						StartCoroutine("Hit");
					}
					// Transitions on layer 0 re-arm can_hit for the next hit state.
					if (anim.IsInTransition(0)) can_hit = true;
				}
				else
				{
					agent.Stop(true);
					anim.SetBool("hits", false);
					agent.SetDestination(target.transform.position);
				}
			}
			// When the hurt state on layer 1 begins its exit transition, the chase resumes.
			if (anim.GetCurrentAnimatorStateInfo(1).nameHash == hirt1_anim && anim.IsInTransition(1))
			{
				run = true;
				anim.SetBool("hirts", false);
				anim.applyRootMotion = false;
				agent.Stop(false);
			}
		}
		// While burning, arriving within 15 units of the spawn point starts Dead; its dead flag
		// makes repeated starts only print.
		if (!(dead) && !(pause) && (infire) && !(Vector3.Distance(agent.destination, transform.position) >= 15)) StartCoroutine("Dead");
	}

	public virtual void OnGUI ()
	{
		if (am_is_here && !(dead) && !(pause))
		{
			// Opacity rises as the enemy nears: alpha = (70 - dist) / 60, so dist 10 gives 1, dist
			// 40 gives 0.5 and dist 60 about 0.17.
			float alpha = 1f / 60 * (60 - dist + 10);
			Color color = GUI.color;
			color.a = alpha;
			GUI.color = color;
			// Rotating the GUI around the screen centre by angle_to turns the texture drawn just
			// below the centre towards the enemy.
			GUIUtility.RotateAroundPivot(angle_to, new Vector2(Screen.width / 2, Screen.height / 2));
			GUI.DrawTexture(new Rect(Screen.width / 2 - 50, Screen.height / 2, 100, 100), enemy_ind, ScaleMode.ScaleToFit, true, 0);
		}
	}

	public virtual IEnumerator StartFireRoot ()
	{
		// Only the first ignition has an effect.
		if (!(infire))
		{
			audio.PlayOneShot(fire_scream);
			temp_fire = (GameObject) Instantiate(fire_particles, transform.position, Quaternion.identity);
			temp_fire.transform.parent = transform;
			infire = true;
			spawm_points = GameObject.FindGameObjectsWithTag("spawm_point");
			// With no object tagged spawm_point the array is empty and indexing it throws.
			agent.SetDestination(spawm_points[UnityEngine.Random.Range(0, spawm_points.Length)].transform.position);
			anim.SetBool("infire", true);
			// Dies after three seconds even if the spawn point is not reached; Update may start
			// Dead sooner.
			yield return new WaitForSeconds(3);
			temp_fire.particleEmitter.emit = false;
			StartCoroutine(Dead());
		}
	}

	public virtual IEnumerator Hit ()
	{
		yield return new WaitForSeconds(0.5f);
		print("I AM KILL YOU");
		// DontRequireReceiver raises no error when the target has no AddDemage.
		if (!pause && !dead) target.SendMessage("AddDemage", strong, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Pause ()
	{
		if (dead) return;
		pause = true;
		anim.speed = 0;
		audio.Pause();
		agent.Stop(true);
	}

	public virtual void Play ()
	{
		if (dead) return;
		pause = false;
		anim.speed = 1;
		audio.Play();
		agent.Stop(false);
	}

	public virtual void Demage (float ind)
	{
		// Records the hit index for Dead and interrupts the chase; health is changed by
		// AddDemageRoot and Head.
		index_anim = ind;
		agent.Stop(true);
		anim.applyRootMotion = true;
		run = false;
		// The hurt animation starts only from the null state of layer 1, so it is not restarted
		// mid-play.
		if (anim.GetCurrentAnimatorStateInfo(1).nameHash == hirt1_null)
		{
			anim.SetBool("hirts", true);
			anim.SetFloat("hirts_col", ind);
		}
	}

	public virtual void AddDemageRoot (int demage)
	{
		if (health > 0) audio.Stop();
		audio.PlayOneShot(hit_sounds[UnityEngine.Random.Range(0, hit_sounds.Length)]);
		// For example health 100 and demage 30 leaves 70; reaching 0 or below starts Dead.
		health -= demage;
		if (health <= 0)
		{
			print("AddDemage");
			headshoot = false;
			StartCoroutine(Dead());
		}
	}

	public virtual IEnumerator wait ()
	{
		if (!(wait_player))
		{
			if (!(dead))
			{
				anim.SetFloat("runs", UnityEngine.Random.Range(0, 5));
				// Float Random.Range includes both ends, so the delay is 1 to 5 seconds.
				yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));
				run = true;
				audio.PlayOneShot(skream_sounds[UnityEngine.Random.Range(0, skream_sounds.Length)]);
			}
		}
		else
		{
			while (true)
			{
				// The ray starts five units from the enemy towards the player and reaches up to
				// 1000 units, using the direction Update last stored.
				Physics.Raycast(trans_pos + rel_dir.normalized * 5, rel_dir, out rayhit, 1000);
				// Only a first hit tagged Player counts, so anything in between keeps the enemy
				// waiting.
				if (rayhit.collider != null && rayhit.collider.gameObject.tag == "Player")
				{
					print("I AM SEE YOU");
					anim.SetFloat("runs", UnityEngine.Random.Range(0, 5));
					if (!(dead))
					{
						run = true;
						audio.PlayOneShot(skream_sounds[UnityEngine.Random.Range(0, skream_sounds.Length)]);
						StartCoroutine("SetDost");
						print("GOOOOOOOOOOOOOOO");
						// Stopping by name ends this loop, since Awake started wait by name.
						StopCoroutine("wait");
					}
				}
				yield return new WaitForSeconds(1);
			}
		}
	}

	/// <summary>
	/// A kill here marks a headshot, so Dead plays a headshot sound and sends IamHereHeadshoot.
	/// </summary>
	public virtual void Head (int demage)
	{
		if (health > 0) audio.Stop();
		print("HEADSHOOT111111111111111");
		health -= demage;
		if (health <= 0)
		{
			print("AddDemage");
			headshoot = true;
			StartCoroutine(Dead());
		}
	}

	public virtual IEnumerator Dead ()
	{
		print("DEAD");
		// The flag is set before the first yield, so repeated calls from Update, StartFireRoot or
		// damage do nothing more.
		if (!(dead))
		{
			dead = true;
			Destroy(anim);
			Destroy(agent);
			// Points from the player to the enemy, so the impulse throws the body away from the
			// player.
			ragdoll_forse_dir = transform.position - target.transform.position;
			foreach (Collider elem_col in hit_colliders)
{
				Destroy(elem_col);
			}
			if (headshoot)
			{
				audio.PlayOneShot(headshoot_sounds[UnityEngine.Random.Range(0, headshoot_sounds.Length)]);
				gamemanager.SendMessage("IamHereHeadshoot", transform.position, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gamemanager.SendMessage("IamHere", transform.position, SendMessageOptions.DontRequireReceiver);
				audio.PlayOneShot(die_sounds[UnityEngine.Random.Range(0, die_sounds.Length)]);
			}
			foreach (Rigidbody elem in ragdoll_colliders)
{
				elem.isKinematic = false;
				elem.collider.isTrigger = false;
			}
			// For example 0 pushes body 9, 1 and 4 both push body 6, and any other value outside 0
			// to 5 applies no force.
			if (index_anim == 0) ragdoll_colliders[9].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 1) ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 2) ragdoll_colliders[3].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 3) ragdoll_colliders[1].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 4) ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 5) ragdoll_colliders[8].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			// After five seconds the ragdoll loses its colliders, and the object is destroyed a
			// second later.
			yield return new WaitForSeconds(5);
			foreach (Rigidbody elem in ragdoll_colliders)
{
				Destroy(elem.collider);
			}
			yield return new WaitForSeconds(1);
			Destroy(gameObject);
		}
	}
}
