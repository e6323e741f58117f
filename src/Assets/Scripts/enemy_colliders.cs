/*
 * Passes hits on one collider up its object hierarchy: each handler sends one message, waits 0.1
 * seconds, then sends a second message to receivers on this object or its parents. Missing
 * receivers are ignored. StartFire and StartPlazma share the infire flag.
 */
using UnityEngine;
using System.Collections;

public class enemy_colliders : MonoBehaviour {
	
	public int anim_ind;
	
	// Use this for initialization
	void  Awake (){
	
	}
	public bool head;
	
	IEnumerator  AddDemage ( float demage   ){
		
		// Both branches first send anim_ind as "Demage"; head only picks whether the damage goes
		// to "Head" or "AddDemageRoot".
		if (head) {
			transform.gameObject.SendMessageUpwards ("Demage", anim_ind, SendMessageOptions.DontRequireReceiver);
			// The delay makes the "Demage" receivers run before the damage receivers.
			yield return new WaitForSeconds (0.1f);
			transform.gameObject.SendMessageUpwards ("Head", demage, SendMessageOptions.DontRequireReceiver);
		
		} else {
			transform.gameObject.SendMessageUpwards ("Demage", anim_ind, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds (0.1f);
			transform.gameObject.SendMessageUpwards ("AddDemageRoot", demage, SendMessageOptions.DontRequireReceiver);
			
		}
	}
	
	/// <summary>
	/// Shared by StartFire and StartPlazma, so whichever runs first on this collider stops any
	/// later call to either.
	/// </summary>
	bool infire;
	 
	IEnumerator  StartFire ( float demage   ){
		
		
		if (!infire) {
			infire = true;
			transform.gameObject.SendMessageUpwards ("AddDemageRoot", demage, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds (0.1f);
			transform.gameObject.SendMessageUpwards ("StartFireRoot", SendMessageOptions.DontRequireReceiver);
			
		}
	}
	
	
	IEnumerator  StartPlazma ( float demage   ){
		
		if (!infire) {
			infire = true;
			transform.gameObject.SendMessageUpwards ("AddDemageRoot", demage, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds (0.1f);
			transform.gameObject.SendMessageUpwards ("StartPlazmaRoot", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	IEnumerator  ElectroShook ( float demage   ){
	
		// Sends the fixed value 6 here instead of anim_ind.
		transform.gameObject.SendMessageUpwards ("Demage", 6, SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds (0.1f);

		transform.gameObject.SendMessageUpwards ("AddDemageRoot", demage, SendMessageOptions.DontRequireReceiver);
	
	}
	
}
