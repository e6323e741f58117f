/*
 * Fires by raycasting up to 1000 units from its own position toward a point, at most once per
 * shot_time. A hit collider receives PointDemage, DirDemage and the message named by
 * demage_message, and child particle emitters run from Shoot until EndShot. An empty magazine
 * sends AutoReload upward instead of firing, and Reload refills to clip.
 */
using UnityEngine;

public class weapon : MonoBehaviour {
	public string weapon_class = "handgun";
	public Texture weapon_gui;
	public Texture weapon_ico;
	public float weapon_cost;
	public bool weapon_for_gold;
	public int demage = 25;
	public string demage_message = "AddDemage";
	public float shot_time = 0.2f;
	public int clip = 12;
	public int bullets = 12;
	public AudioClip shot_sound;
	public AudioClip reload_sound;
	private float next_shot;
	private bool infinity;
	private RaycastHit hit;

	public void Shoot(Vector3 point){
		if(Time.time < next_shot) return;
		// The next allowed time is set before the bullet check, so a pull on an empty magazine
		// also waits shot_time.
		next_shot = Time.time + shot_time;
		if(bullets <= 0){
			SendMessageUpwards("AutoReload",SendMessageOptions.DontRequireReceiver);
			return;
		}
		if(!infinity) bullets--;
		audio.PlayOneShot(shot_sound);
		foreach(ParticleEmitter e in GetComponentsInChildren<ParticleEmitter>()) e.emit = true;
		Vector3 dir = point - transform.position;
		if(Physics.Raycast(transform.position,dir,out hit,1000)){
			hit.collider.gameObject.SendMessage("PointDemage",hit.point,SendMessageOptions.DontRequireReceiver);
			hit.collider.gameObject.SendMessage("DirDemage",dir.normalized,SendMessageOptions.DontRequireReceiver);
			hit.collider.gameObject.SendMessage(demage_message,demage,SendMessageOptions.DontRequireReceiver);
			if(hit.collider.gameObject.tag == "enemy"){
				GUITexture cross_hit = GameObject.FindGameObjectWithTag("GUI").transform.Find("cross_hit").guiTexture;
				Color shown = cross_hit.color; shown.a = 1; cross_hit.color = shown;
			}
		}
	}

	public void EndShot(Vector3 point){
		foreach(ParticleEmitter e in GetComponentsInChildren<ParticleEmitter>()) e.emit = false;
	}

	public void Reload(){
		bullets = clip;
	}

	public void ReloadSound(){
		audio.PlayOneShot(reload_sound);
	}

	public void MaxPower(){
		demage = 100000;
	}

	public void InfinityBullets(){
		infinity = true;
	}
}
