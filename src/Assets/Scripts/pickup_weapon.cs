/*
 * Flung with random velocity and spin when spawned; on touching a Player-tagged collider, it asks
 * the manager-tagged object to add the named weapon and destroys its root object.
 */
using UnityEngine;

public class pickup_weapon : MonoBehaviour {
	private GameObject gamemanager;
	public string Weapon_name;
	
	public void Awake(){
		gamemanager = GameObject.FindGameObjectWithTag("manager");
		// The integer overload of Random.Range excludes its maximum, so upward speed is 15 to 19.
		transform.root.rigidbody.AddForce(new Vector3(Random.Range(-10,10),Random.Range(15,20),Random.Range(-10,10)),ForceMode.VelocityChange);
		transform.root.rigidbody.AddTorque(new Vector3(Random.Range(-10,10),Random.Range(15,20),Random.Range(-10,10)),ForceMode.VelocityChange);
	}

	public void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="Player"){
			gamemanager.SendMessage("AddWeapon",Weapon_name,SendMessageOptions.DontRequireReceiver);
			Destroy(transform.root.gameObject);
		}
	}
}
