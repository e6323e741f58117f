/*
 * Each frame, prints the distance from this object to the Player-tagged object found once at
 * startup.
 */
using UnityEngine;

[System.Serializable]
public class lineika : MonoBehaviour {
	GameObject pl;

	public virtual void Awake () {
		// Looked up only once; if no object has the tag, pl is null when Update runs.
		pl = GameObject.FindGameObjectWithTag("Player");
	}
	
	public virtual void Update () {
		print(Vector3.Distance(transform.position, pl.transform.position));
	}
	public virtual void Main () {}
}
