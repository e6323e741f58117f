/*
 * Loads scene index 1 as soon as this object wakes.
 */
using UnityEngine;

[System.Serializable]
public class load_menu : MonoBehaviour {
	
	public virtual void Awake () {
		Application.LoadLevel(1);
	}
	
	public virtual void Update () {
	
	}
	public virtual void Main () {}
}
