/*
 * When a collision starts, sends "Dead" with 1000 to the other object of each contact point.
 */
using UnityEngine;

public class dead_zone : MonoBehaviour {
	
	// Use this for initialization
	void  Start (){
	
	}
	
	void  OnCollisionEnter ( Collision others   ){
			        foreach (ContactPoint contact in others.contacts)
            contact.otherCollider.gameObject.SendMessage("Dead", 1000);
	}
	
}
