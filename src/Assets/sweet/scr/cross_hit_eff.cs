/*
 * Every 0.2 seconds, hides the GUITexture by zeroing its alpha if that alpha is exactly 1.
 */
using UnityEngine;
using System.Collections;

public class cross_hit_eff : MonoBehaviour {
	
	
	
	public void  Awake (){
		StartCoroutine("eff");
		}

	
	public IEnumerator eff (){
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			if(guiTexture.color.a == 1)
			{
				Color hidden = guiTexture.color; hidden.a = 0; guiTexture.color = hidden;
				}
		}
	}
}
