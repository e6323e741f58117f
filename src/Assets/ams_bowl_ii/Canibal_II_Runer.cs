/*
 * Drives a melee enemy that runs on a navigation mesh to an object tagged "Point_Runer", then
 * switches to the object tagged "Player", chases it, attacks at close range and may throw one rock
 * on the way. Update is a small state machine on the string field state, going from
 * "going_to_point" to "end_point", gated by the run, pause and dead flags that the coroutines and
 * damage methods also set. Damage arrives through Demage, AddDemageRoot and Head; at zero health
 * Dead turns the body into a physics ragdoll, notifies the manager and the parent, and destroys
 * the object six seconds later.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Canibal_II_Runer : MonoBehaviour
{
	public virtual void Main ()
	{
	}


	/// <summary>
	/// Set by Pause and cleared by Play; while true Update does nothing and the coroutines hold at
	/// their pause checks.
	/// </summary>
	public bool pause;

	private NavMeshAgent agent;

	private Animator anim;

	private GameObject target;

	/// <summary>
	/// Gates all chasing and attacking in Update; cleared while hurt or throwing, and set again by
	/// wait, by TrowRock and when the hurt animation ends.
	/// </summary>
	private bool run;

	/// <summary>
	/// Hashes of full animator state paths, compared against GetCurrentAnimatorStateInfo on layer 0
	/// (Base Layer) or layer 1 (hirts).
	/// </summary>
	private int hirt1_anim;

	private int hirt1_null;

	public int health = 100;

	/// <summary>
	/// Chooses which ragdoll body Dead pushes; Demage stores the last hit index here, and the
	/// default 5 maps to ragdoll_colliders[8].
	/// </summary>
	public float index_anim = 5;

	private Vector3 ragdoll_forse_dir;

	public float weapon_force = 10;

	public bool dead;

	public bool can_trow = true;

	/// <summary>
	/// While true, one rock is thrown the first time the target is within 100 units in the
	/// end_point state; the throw clears it.
	/// </summary>
	public bool trow = true;

	public GameObject rock;

	/// <summary>
	/// Replaced in Awake by every Rigidbody under this object, so the indices used in Dead depend
	/// on the child order of the ragdoll hierarchy.
	/// </summary>
	public Rigidbody[] ragdoll_colliders;

	public Collider[] hit_colliders;

	private int hit1;

	private int hit2;

	private int hit3;

	private int hit4;

	private int hit5;

	private int hit6;

	private int hit7;

	/// <summary>
	/// Lets each hit animation state deal damage once: cleared when Hit starts and set again while
	/// layer 0 is in a transition.
	/// </summary>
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

	public AudioClip trow_sound;

	public string state = "going_to_point";

	/// <summary>
	/// Makes the switch from the point to the player happen once.
	/// </summary>
	public bool find_new_target = true;

	public void Awake ()
	{
		// Integer Random.Range excludes the upper bound, so it returns 0 to 9 and the test passes
		// for 0 and 1, two values in ten.
		if (UnityEngine.Random.Range(0, 10) < 2 && can_trow) trow = true;
		anim = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		target = GameObject.FindGameObjectWithTag("Point_Runer");
		ragdoll_colliders = gameObject.GetComponentsInChildren<Rigidbody>();
		gamemanager = GameObject.FindGameObjectWithTag("manager");
		// Hashed once here so Update compares integers instead of strings every frame.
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
		if (!(dead) && !(pause))
		{
			if (run)
			{
				// Keeps the audio source in step with the run animation: it plays only while layer
				// 0 is in the Runs state.
				if (anim.GetCurrentAnimatorStateInfo(0).nameHash == run_anim_ind && !audio.isPlaying) audio.Play();
				else if (anim.GetCurrentAnimatorStateInfo(0).nameHash != run_anim_ind && audio.isPlaying) audio.Stop();
				if (state == "going_to_point")
				{
					// Once target has been switched to the Player this test stays true, so the
					// branch keeps idling until the player comes within 150 units.
					if (Vector3.Distance(target.transform.position, transform.position) <= 15 || target.tag == "Player")
					{
						anim.SetBool("idle_run", false);
						anim.applyRootMotion = true;
						agent.Stop(true);
						anim.SetBool("idle", true);
						if (find_new_target)
						{
							find_new_target = false;
							target = GameObject.FindGameObjectWithTag("Player");
						}
						print(Vector3.Distance(target.transform.position, transform.position));
						if (Vector3.Distance(target.transform.position, transform.position) < 150)
						{
							anim.SetBool("idle", false);
							anim.SetBool("idle_run", true);
							anim.applyRootMotion = false;
							print(Vector3.Distance(target.transform.position, transform.position));
							// From the next frame on, the end_point branch chases the player.
							state = "end_point";
						}
					}
					else
					{
						agent.Stop(false);
						anim.SetBool("hits", false);
						agent.SetDestination(target.transform.position);
					}
				}
				if (state == "end_point")
				{
					if (Vector3.Distance(target.transform.position, transform.position) < 15)
					{
						agent.Stop(true);
						anim.SetBool("idle_run", false);
						anim.SetBool("hits", true);
						// Each of the seven checks starts Hit only when its state is fully
						// entered, not blending, and can_hit is set; clearing can_hit stops the
						// same state from starting Hit again next frame.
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
						// Any transition on layer 0, such as moving to the next hit state, re-arms
						// can_hit.
						if (anim.IsInTransition(0)) can_hit = true;
					}
					else
					{
						agent.Stop(false);
						anim.SetBool("hits", false);
						agent.SetDestination(target.transform.position);
					}
					// Checked on every end_point frame, close range included; because trow is
					// cleared at once, TrowRock starts a single time.
					if (Vector3.Distance(target.transform.position, transform.position) < 100 && trow == true)
					{
						trow = false;
						run = false;
						agent.Stop(true);
						anim.SetBool("trow", true);
						StartCoroutine("TrowRock");
					}
				}
			}
			// When the hurt state on layer 1 begins its exit transition, the chase resumes and the
			// agent moves again.
			if (anim.GetCurrentAnimatorStateInfo(1).nameHash == hirt1_anim && anim.IsInTransition(1))
			{
				run = true;
				anim.SetBool("hirts", false);
				anim.applyRootMotion = false;
				agent.Stop(false);
			}
		}
	}

	public virtual void Pause ()
	{
		if (!(dead))
		{
			pause = true;
			anim.speed = 0;
			audio.Pause();
			agent.Stop(true);
		}
	}

	public virtual void Play ()
	{
		if (dead) return;
		pause = false;
		anim.speed = 1;
		audio.Play();
		agent.Stop(false);
	}

	public virtual IEnumerator TrowRock ()
	{
		// After the delay, the while loop holds the throw for as long as the game is paused.
		yield return new WaitForSeconds(1.5f);
		while (pause) yield return null;
		print("inst");
		if (!(dead))
		{
			audio.PlayOneShot(trow_sound);
			Instantiate(rock, transform.position + new Vector3(0, 6, 0), Quaternion.identity);
			// If the game is paused at this moment the rest is skipped and run stays false.
			if (!(pause))
			{
				yield return new WaitForSeconds(1);
				while (pause) yield return null;
				anim.SetBool("trow", false);
				anim.SetBool("idle_run", true);
				run = true;
				agent.Stop(false);
			}
		}
	}

	public virtual IEnumerator Hit ()
	{
		// Damage is sent half a second after Hit starts; DontRequireReceiver raises no error when
		// no component on the target has AddDemage.
		yield return new WaitForSeconds(0.5f);
		if (!pause && !dead) target.SendMessage("AddDemage", strong, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Demage (float ind)
	{
		if (!(dead))
		{
			// Records the hit index and interrupts movement; health is changed only by
			// AddDemageRoot and Head.
			index_anim = ind;
			agent.Stop(true);
			anim.applyRootMotion = true;
			run = false;
			// The hurt animation starts only when layer 1 is in its null state, so a hit during a
			// playing hurt animation does not restart it.
			if (anim.GetCurrentAnimatorStateInfo(1).nameHash == hirt1_null)
			{
				anim.SetBool("hirts", true);
				anim.SetFloat("hirts_col", ind);
			}
		}
	}

	public virtual void AddDemageRoot (int demage)
	{
		if (health > 0) audio.Stop();
		audio.PlayOneShot(hit_sounds[UnityEngine.Random.Range(0, hit_sounds.Length)]);
		// For example health 100 and demage 30 leaves 70, and a further 70 reaches 0 and starts
		// Dead.
		health -= demage;
		if (health <= 0)
		{
			headshoot = false;
			StartCoroutine(Dead());
		}
	}

	public virtual IEnumerator wait ()
	{
		yield return new WaitForSeconds(1.5f);
		// Integer Random.Range(0, 5) gives 0 to 4, stored as the animator float runs.
		anim.SetFloat("runs", UnityEngine.Random.Range(0, 5));
		if (!(dead))
		{
			run = true;
			audio.PlayOneShot(skream_sounds[UnityEngine.Random.Range(0, skream_sounds.Length)]);
			anim.SetBool("idle_run", true);
			anim.applyRootMotion = false;
			print("GOOOOOOOOOOOOOOO");
		}
	}

	/// <summary>
	/// Same damage path as AddDemageRoot without a hit sound, but a kill marks a headshot, so Dead
	/// plays a headshot sound and sends IamHereHeadshoot.
	/// </summary>
	public virtual void Head (int demage)
	{
		if (health > 0) audio.Stop();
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
		// The dead flag is set before the first yield, so later calls from the damage methods do
		// nothing.
		if (!(dead))
		{
			dead = true;
			Destroy(anim);
			Destroy(agent);
			// Points from the target to the enemy, so the impulse throws the body away from the
			// target.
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
			// For example 0 pushes body 9, 1 and 4 both push body 6, and a value outside 0 to 5
			// applies no force; normalizing makes weapon_force the whole impulse size.
			if (index_anim == 0) ragdoll_colliders[9].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 1) ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 2) ragdoll_colliders[3].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 3) ragdoll_colliders[1].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 4) ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			if (index_anim == 5) ragdoll_colliders[8].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
			// Needs a parent transform, since its gameObject is read here.
			transform.parent.gameObject.SendMessage("IamDead", SendMessageOptions.DontRequireReceiver);
			print("TTTTTTTTTTTTTTREEEEEEEEEEEEEEESSSSSSSSSSSSSSSSSSSTTTTTTTTTTTTTTTTTTT");
			// The body lies for five seconds, then its colliders are removed and the object is
			// destroyed a second later.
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
