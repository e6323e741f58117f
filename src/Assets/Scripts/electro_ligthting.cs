/*
 * Redraws a jagged vertical line every 0.01 seconds by writing size randomly jittered points into
 * the LineRenderer, stepping down by NodeLength per point.
 */
using UnityEngine;
using System.Collections;

public class electro_ligthting : MonoBehaviour {
	
	public float times = 1;
	
	// Use this for initialization
	void  Awake (){
		StartCoroutine("Gen");
	}
	
	public float delta = 1;
	public int size = 5;
	public float NodeLength;
	
	public float NodeLengthDelta;
	
	Vector3 pos;
	IEnumerator  Gen (){
		
		for (;;) {
			
			pos = new Vector3 (transform.position.x + Random.Range (-delta, delta), transform.position.y + Random.Range (-NodeLengthDelta, NodeLengthDelta), transform.position.z);
			
			for (int i=0; i<size; i++) {
				GetComponent<LineRenderer>().SetPosition (i, pos);
				pos.x += Random.Range (-delta, delta);
				// Uses i before it increments, so the first two points share the starting height,
				// while the x drift accumulates.
				pos.y = transform.position.y - (i * NodeLength) + Random.Range (-NodeLengthDelta, NodeLengthDelta);
			}
			yield return new WaitForSeconds (0.01f);
		}
	}
	
}
