/*
 * Destroys its own game object sec seconds after waking, through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class dn : MonoBehaviour {
	public float sec=0.1f;
	public void Awake(){
		StartCoroutine("des");
	}
	public IEnumerator des(){
		yield return new WaitForSeconds(sec);
		Destroy(gameObject);
	}

}
