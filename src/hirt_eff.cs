/*
 * Keeps an audio pulse going while this GUI texture is visible, with both tied to its alpha; the
 * loop runs for the object's lifetime.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class hirt_eff : MonoBehaviour {
	public virtual void Awake () {
		StartCoroutine("eff");
	}
	
	public virtual IEnumerator eff () {
		while(true){
		// A visible texture pulses alpha up 0.2, then down 0.2, over about one second, ending near
		// its start, so it keeps pulsing until something else zeroes the alpha.
		if(guiTexture.color.a > 0) {
			if(!audio.isPlaying) audio.Play ();
			for(int i = 0; i < 20; i++){
				var col = guiTexture.color;
				col.a += .01f;
				guiTexture.color = col;
				yield return new WaitForSeconds(0.025f);
			}
			for(int i = 0; i < 20; i++){
				var col2 = guiTexture.color;
				col2.a -= .01f;
				guiTexture.color = col2;
				yield return new WaitForSeconds(0.025f);
			}
		} else audio.Stop();
		yield return new WaitForSeconds(0.05f);
		}
	}
	public virtual void Main () {}
}
