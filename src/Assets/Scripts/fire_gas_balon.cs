/*
 * A gas balloon that, once damage brings helth to zero, places its flame at the last hit point
 * facing the hit direction and is then pushed along that direction every physics step.
 */
using UnityEngine;

public class fire_gas_balon : MonoBehaviour {
	
	public int helth = 30;
	void  Awake (){
	    flame=transform.Find("flame").gameObject;	
	}
	

	
	public  GameObject flame;
	
	void  AddDemage ( int d   ){
		
		helth -= d;
		
		if (helth <= 0) {
		
			// Detaching first lets the world pose be set directly before the flame is reattached.
			flame.transform.parent = null;
			flame.transform.position = point;
			flame.transform.rotation = Quaternion.FromToRotation (transform.up, dir);
			flame.transform.parent = transform;
		
			flame.particleEmitter.emit = true;
			rigidbody.centerOfMass = transform.InverseTransformPoint(point);
			fly = true;
		
		
		}
	}
	
	Vector3 point;
	void  PointDemage ( Vector3 p   ){
	
	    print("POINT");
	    point=p;
	}
	Vector3 dir;
	void  DirDemage ( Vector3 di   ){
	print("DIRECTION");
		dir = di;
	}

	void  FixedUpdate (){
		if (fly) {
			rigidbody.AddForce (dir * 1);
			rigidbody.AddTorque (dir);
		}
	}
	bool fly;
}
