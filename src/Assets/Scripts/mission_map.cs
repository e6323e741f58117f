/*
 * Tracks a mission marker's state, which is shown by swapping its renderer material, and drives a
 * shared popup window for it. Calling Close, Open or InProgress sets the state. OpenState binds
 * the window, finds its child textures and fills them according to that state. While the window is
 * open, Update polls touches: close hides it, and play in the Open or InProgress state also sends
 * level to the main camera.
 */
using UnityEngine;

public class mission_map : MonoBehaviour {
	public Material[] mission_textures;
	public Texture mission_screen;
	public int level = 0;
	private string state="Close";
	private GUITexture mission_window = null;
	private GUITexture close_screen=null;
	public Texture close_button_level;
	private GUITexture play_button=null;
	public Texture play_button_level;
	private GUITexture level_screen=null;
	private GUITexture close_button=null;
	/// <summary>
	/// This flag stops OpenState from rebinding the window while it shows, and Update acts only
	/// while it is true.
	/// </summary>
	private bool open=false;
	private GameObject cam_obj;
	public void Awake(){
		cam_obj = GameObject.FindGameObjectWithTag("MainCamera");
	}
	public  void CloseWindow(){
		// Needs a prior OpenState call, because mission_window is null until then.
		mission_window.gameObject.SetActive(false);
		open=false;
	}
	public void Update(){
		if(open){
			var touches=Input.touches;
			for(var i=0; i<touches.Length;i++){
				// Each touch is tested against both buttons in the same pass.
				if(close_button.HitTest(touches[i].position)){
					mission_window.gameObject.SetActive(false);
					open=false;
				}
				if(state=="Open" && play_button.HitTest(touches[i].position)){
					mission_window.gameObject.SetActive(false);
					open=false;
					// The camera gets the level index, and nothing fails if no component there
					// handles LevelLoading.
					cam_obj.SendMessage("LevelLoading",level,SendMessageOptions.DontRequireReceiver);
				}
				if(state=="InProgress" && play_button.HitTest(touches[i].position)){
					mission_window.gameObject.SetActive(false);
					open=false;
					cam_obj.SendMessage("LevelLoading",level,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	public void OpenState(GUITexture mw){
		if(open==false){
			mission_window = mw;
			mission_window.gameObject.SetActive(true);
			close_screen = mission_window.transform.Find("screen_closed").guiTexture;
			play_button = mission_window.transform.Find("play_button").guiTexture;
			level_screen = mission_window.transform.Find("screen").guiTexture;
			close_button = mission_window.transform.Find("close_button").guiTexture;
			print("My State Is " + state);
			// Passes this object's world position, with 1 as w, to any NewSize handler on the
			// window.
			mission_window.transform.SendMessage("NewSize",new Vector4(transform.position.x,transform.position.y,transform.position.z,1),SendMessageOptions.DontRequireReceiver);
			if(state=="Close"){
				close_screen.gameObject.SetActive(true);
				play_button.texture = close_button_level;
			}
			if(state=="Open"){
				close_screen.gameObject.SetActive(false);
				level_screen.texture = mission_screen;
				play_button.texture = play_button_level;
			}
			if(state=="InProgress"){
				close_screen.gameObject.SetActive(false);
				level_screen.texture = mission_screen;
				play_button.texture = play_button_level;
			}
			open=true;
		}
	}
	public void Close(){
		// Indices 0, 1 and 2 are used for Close, Open and InProgress, so the array needs at least
		// three materials.
		renderer.material = mission_textures[0];
		state ="Close";
	}
	public void Open(){
		renderer.material=mission_textures[1];
		state="Open";
	}
	public void InProgress(){
		renderer.material=mission_textures[2];
		state="InProgress";
	}
}
