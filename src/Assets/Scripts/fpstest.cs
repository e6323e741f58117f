/*
 * Runs a one-time frame rate test. If the saved support flag is absent or 0, Result samples the
 * running average for about five seconds. It then either shows an unsupported screen with quit and
 * continue buttons, or fades in and loads the main menu. Any later launch skips straight to the
 * menu.
 */
using UnityEngine;
using System.Collections;

public class fpstest : MonoBehaviour {
	public float updateInterval = 0.5f;
	private float accum = 0.0f; // FPS accumulated over the interval
	private float frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public float[] center;
	
	private float center_float;
	
	public Texture not_support_texture;
	private GUITexture quit_button;
	private bool not_support;
	private int enable_test=1;
	
		private GUITexture yes;
	
	GUITexture fade_texture;
	
	// Use this for initialization
	void  Awake (){
		
		if (PlayerPrefs.HasKey("support"))
		enable_test=PlayerPrefs.GetInt("support");	
		else enable_test=0;
	fade_texture=transform.Find("fade").guiTexture;
 			if(enable_test==0){
				quit_button=transform.Find("quit").guiTexture;

					yes=transform.Find("yes").guiTexture;
			        
             
					timeleft = updateInterval;  
				    StartCoroutine("Result");
		}
		else {
				Color fade_color = fade_texture.color;
				fade_color.a=1;
				fade_texture.color = fade_color;
					
				Application.LoadLevel("mainmenu_beta");
			}
	}
	
	void  Update (){
		
		if(enable_test==0){
		
				if (not_support) {
					foreach (Touch t in Input.touches) {
				    
				     if(quit_button.HitTest(t.position))	    Application.Quit(); 
				    
				     	if(yes.HitTest(t.position))	    Application.LoadLevel("mainmenu_beta");   
					
				
				}
				}
		timeleft -= Time.deltaTime;
		// timeScale over deltaTime is the current frame's rate, so accum / frames is the average
		// over the elapsed part of the interval; it resets each updateInterval.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		if (timeleft <= 0.0) {
    
			
			
			
			timeleft = updateInterval;
			accum = 0;
			frames = 0;  
		}
		
	}
		}
		
	    IEnumerator Result(){
	    	int samples=0;
	    	// Takes 50 samples at 0.1 seconds each, so center needs at least 50 elements; NaN or
	    	// zero averages are skipped and not counted.
	    	for(int i=0;i<50;i++)
	    	{	if(!float.IsNaN(accum / frames))
	    		if(accum / frames!=0)
	    		{
	    			center[i]=accum / frames;
	    			center_float+=center[i];
	    			samples++;
	    		}
	    		yield return new WaitForSeconds(0.1f);
	    	}
	    	print("Center Float Is "+ (center_float/samples));
	    	
	    	
	    	if(center_float/samples <28)
	    	{
	    	 guiTexture.texture=not_support_texture;
	    	 quit_button.gameObject.SetActive(true);
	    	 yes.gameObject.SetActive(true);
	    	 not_support=true;
	    	 // Set in both branches, so the test runs only once.
	    	 PlayerPrefs.SetInt("support",1);
	    	}
	    	else{
	    		
	    		 StartCoroutine("FadeLoad");
					PlayerPrefs.SetInt("support",1);
	    		}
	    	
	    }
	    IEnumerator FadeLoad(){
	    	fade_texture.gameObject.SetActive(true);
	    	
	    	
	    	// 100 steps of 0.01 raise alpha by 1, each waiting at least 0.005 seconds.
	    	for(int i=0;i<100;i++)
	    	{
	    		Color fade_color = fade_texture.color;
	    		fade_color.a+=0.01f;
	    		fade_texture.color = fade_color;
	    		
	    		yield return new WaitForSeconds(0.005f);
	    	}
	    	
	    	
	    	Application.LoadLevel("mainmenu_beta");
                
	    	
	    
	    	
	    }
	    
	
}
