/*
 * When a Player-tagged collider enters, notifies its root object with ready, then destroys itself.
 */
using UnityEngine;

public class mission_object : MonoBehaviour {
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="Player"){
			transform.root.gameObject.SendMessage("ready",SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
}
