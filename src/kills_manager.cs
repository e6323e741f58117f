/*
 * Counts down the kills still needed and shows the count in the "nums" text; the kill message that
 * reaches zero sends "ready" to the root.
 */
using UnityEngine;

[System.Serializable]
public class kills_manager : MonoBehaviour {
	public GameObject manager;
	public int need_kills = 10;
	public int cur_kills;
	public GUIText kills_nums;
	public virtual void Awake () {
		manager = GameObject.FindGameObjectWithTag("manager");
		kills_nums = transform.Find("nums").guiText;
		kills_nums.text = need_kills.ToString();
	}
	
	public virtual void kill () {
		// Returning at zero keeps later kills from sending "ready" again.
		if(need_kills == 0) return;
		need_kills--;
		if(need_kills < 0) need_kills = 0;
		kills_nums.text = need_kills.ToString();
		if(need_kills == 0){
		need_kills = 0;
		transform.root.gameObject.SendMessage("ready", SendMessageOptions.DontRequireReceiver);
		}
	}
	public virtual void Main () {}
}
