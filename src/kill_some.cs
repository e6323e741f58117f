/*
 * Tracks how far the child "enemy_runer" is from the player and sends that to the "bar" child
 * through AddSize. It tells the root "lose" when the gap exceeds max_dist, or "ready" from
 * IamDead. can_send_lose lets only the first of these two messages through.
 */
using UnityEngine;

[System.Serializable]
public class kill_some : MonoBehaviour {
	GameObject player;
	GameObject runer;
	public GUITexture bar;
	public float dist;
	public float max_dist = 500;
	public bool can_send_lose = true;
	public virtual void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
		bar = transform.Find("bar").guiTexture;
		runer = transform.Find("enemy_runer").gameObject;
	}
	
	public virtual void Update () {
		if(runer != null){
		// Scales distance to a percent of max_dist: with 500, the divisor is 5, so 250 units gives
		// 50.
		dist = Vector3.Distance(runer.transform.position, player.transform.position) / (max_dist / 100);
		bar.SendMessage("AddSize", dist, SendMessageOptions.DontRequireReceiver);
		if(Vector3.Distance(runer.transform.position, player.transform.position) > max_dist && can_send_lose){
		can_send_lose = false;
		transform.root.gameObject.SendMessage("lose", SendMessageOptions.DontRequireReceiver);
		}
		}
	}
	
	public virtual void IamDead () {
		if(can_send_lose){
		can_send_lose = false;
		transform.root.gameObject.SendMessage("ready", SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual void Main () {}
}
