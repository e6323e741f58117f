/*
 * Pins the object to the world position vector every frame.
 */
using UnityEngine;

public class position_zero : MonoBehaviour {
	public Vector3 vector;
	public void Update () {
	transform.position = Vector3.zero+vector;
	}
}
