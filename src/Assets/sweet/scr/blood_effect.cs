/*
 * Plays one of four texture sequences, picked at random on wake, as a flipbook on the renderer's
 * material, then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class blood_effect : MonoBehaviour {
	public Texture[] textures;
	public Texture[] textures1;
	public Texture[] textures2;
	public Texture[] textures3;
	
	private int ind;
	
	
	
	public void  Awake (){
	
		
		// Random.Range with int bounds excludes the upper one, so ind is 0 to 3, one per array.
		ind = Random.Range(0,4);
		StartCoroutine("eff");
	}
	
	public IEnumerator eff (){
		if(ind==0)
		for(int i = 0; i < textures.Length; i++)
		{
			renderer.material.mainTexture =textures[i];
			yield return new WaitForSeconds(0.01f);
		}
		
		if(ind==1)
		for(int j = 0; j < textures1.Length; j++)
		{
			renderer.material.mainTexture =textures1[j];
			yield return new WaitForSeconds(0.01f);
		}
		
		if(ind==2)
		for(int k = 0; k < textures2.Length; k++)
		{
			renderer.material.mainTexture =textures2[k];
			yield return new WaitForSeconds(0.01f);
		}
		
		if(ind==3)
		for(int l = 0; l < textures3.Length; l++)
		{
			renderer.material.mainTexture =textures3[l];
			yield return new WaitForSeconds(0.01f);
		}
		
		
		// Reached after the chosen sequence ends, also when it is empty.
		Destroy(gameObject);
		
	}
}
