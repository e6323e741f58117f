/*
 * Runs a touch menu through the states in menu_state: a splash screen with a pulsing enter button,
 * then a level picker, then loading. Each state decides which touches respond. Escape goes back
 * from the picker to the splash, or quits from the splash. The coroutines fade a full-screen
 * overlay to hide the panel swaps and the scene load.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mainmenu : MonoBehaviour {
	Transform start;
	GUITexture enter;
	GUITexture fade_effect;
	GUITexture loading_screen;
	Transform levels;
	GUITexture levelt;
	GUITexture next;
	GUITexture back;
	GUITexture play;
	GUITexture exit;
	
	/// <summary>
	/// Scene index for LoadLevel, kept within 2 to 7. levelTextures is read at level - 2, so it
	/// needs six entries.
	/// </summary>
	int level =2;
	public Texture[] levelTextures;
	public string menu_state = "first";
	public AudioClip enter_sound;
	public AudioClip button_audio;
	
	public virtual void Awake () {
		start = GameObject.FindGameObjectWithTag("menu_splash").transform;
		enter = start.Find("enter").guiTexture;
		fade_effect = start.Find("splash_screen").guiTexture;
		loading_screen = start.Find("loading").guiTexture;
		
		fade_effect.gameObject.SetActive(false);
		// Unparenting keeps these overlays usable after Fade deactivates the splash root, which
		// would otherwise hide its children.
		fade_effect.transform.parent = null;
		loading_screen.gameObject.SetActive(false);
		loading_screen.transform.parent = null;
		
		levels = GameObject.FindGameObjectWithTag("menu_levels").transform;
		levelt = levels.Find("level1").guiTexture;
		next = levels.Find("arrow_right").guiTexture;
		back = levels.Find("arrow_left").guiTexture;
		play = levels.Find("play").guiTexture;
		
		levels.gameObject.SetActive(false);
		StartCoroutine("EnterFade");
	}
	
	public virtual void Update () {
		foreach (Touch touch in Input.touches) {
			if(menu_state == "first" && enter.HitTest(touch.position) && touch.phase == TouchPhase.Began) {
				audio.PlayOneShot(enter_sound);
				menu_state = "levels";
				// Fade swaps the splash for the level picker while the overlay covers the screen.
				StartCoroutine("Fade");
				}
			if(menu_state == "levels"){
				if(next.HitTest(touch.position) && touch.phase == TouchPhase.Began){
					audio.PlayOneShot(button_audio);
					level++;
					// Wraps around: pressing next at 7 gives 8, which resets to 2 and shows
					// texture 0.
					if(level > 7) level = 2;
					levelt.texture = levelTextures[level - 2];
				}
	 			if(back.HitTest(touch.position) && touch.phase == TouchPhase.Began){
					audio.PlayOneShot(button_audio);
					level--;
					if(level < 2) level = 7;
					levelt.texture = levelTextures[level - 2];
				}
				if(play.HitTest(touch.position) && touch.phase == TouchPhase.Began){
					audio.PlayOneShot(button_audio);
					StartCoroutine("LoadingFade");
					// Leaving the "levels" state stops later touches from starting a second load.
					menu_state = "loading";
				}
			}
		}
		// The else keeps the Escape press that returns to the splash from also quitting in the
		// same frame.
		if(menu_state == "levels" && Input.GetKey(KeyCode.Escape)) {
			menu_state = "first";
			start.gameObject.SetActive(true);
			levels.gameObject.SetActive(false);
		}
		else if(menu_state == "first" && Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
	}
	
	/// <summary>
	/// Fades the enter button fully out and back in, in 100 steps of 0.01 each, for as long as the
	/// object lives.
	/// </summary>
	public virtual IEnumerator EnterFade () {
		while(true){
		for(int i = 0; i < 100; i++){
				var col = enter.color;
				col.a -= .01f;
				enter.color = col;
				yield return new WaitForSeconds(0.005f);
			}
		for(int i = 0; i < 100; i++){
				var col2 = enter.color;
				col2.a += .01f;
				enter.color = col2;
				yield return new WaitForSeconds(0.005f);
			}
		}
	}
	public virtual IEnumerator LoadingFade (){
		fade_effect.gameObject.SetActive(true);
		
		for(int i = 0; i < 100; i++){
				var col = fade_effect.color;
				col.a += .01f;
				fade_effect.color = col;
				yield return new WaitForSeconds(0.005f);
			}
		loading_screen.gameObject.SetActive(true);
		// Shows the loading screen for a short time before LoadLevel replaces the scene.
		yield return new WaitForSeconds(0.1f);
		fade_effect.gameObject.SetActive(false);
		Application.LoadLevel(level);
	}
	/// <summary>
	/// Fades the overlay in, swaps the splash for the picker while covered, then fades the overlay
	/// out and hides it.
	/// </summary>
	public virtual IEnumerator Fade () {
		fade_effect.gameObject.SetActive(true);
		for(var i = 0; i < 100; i++){
			var col = fade_effect.color;
			col.a += .01f;
			fade_effect.color = col;
			yield return new WaitForSeconds(0.005f);
		}
		start.gameObject.SetActive(false);
		levels.gameObject.SetActive(true);
		for(var i = 0; i < 100; i++){
			var col2 = fade_effect.color;
			col2.a -= .01f;
			fade_effect.color = col2;
			yield return new WaitForSeconds(0.005f);
		}
		fade_effect.gameObject.SetActive(false);
		
	}
	
	public virtual void Main () {}
}
