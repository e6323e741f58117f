/*
 * Spawns enemies repeatedly at tagged spawn points. Awake picks the prefab range from the saved
 * level, collects the points and the player, and starts Inst. Every wave_time seconds, Inst adds
 * one enemy while fewer than enemy_count enemy_man objects exist and pause is false.
 */
using UnityEngine;
using System.Collections;

public class enemy_instantiater : MonoBehaviour {
	
	public GameObject[] spawm_points;
	
	public GameObject[] points_for_trow;

	public float wave_time = 1;	
	private GameObject player;
	public float distanse;
	public int enemy_count;
	private GameObject cur_point;
	public GameObject[] enemy_prefab;
	private int level = 1;
	private int  enemy_index = 5;
	public int level_index1=10;
	public int level_index2=25;
	public int level_index3=35;
	
	
	public bool pause;
	

	void  Awake (){
		if(PlayerPrefs.HasKey("Level"))
			level=PlayerPrefs.GetInt("Level");
		else
			PlayerPrefs.SetInt("Level",1);
		
		
		// Only this assignment depends on level_index1. Random.Range excludes its upper bound, so
		// with the defaults level 30 allows prefabs 0 to 10 and level 5 only 0 to 4.
		if (level > level_index1)	
			enemy_index = 10;
			if (level > level_index2)
			enemy_index = 11;
			// With trow_level set, the inspector-assigned arrays are kept; both are indexed by the
			// same random_point, so they pair up by order.
			if (!trow_level){
					spawm_points = GameObject.FindGameObjectsWithTag ("spawm_point");
			        points_for_trow=GameObject.FindGameObjectsWithTag ("points_for_trow");
			}
			        player = GameObject.FindGameObjectWithTag ("Player");
					        cur_point = spawm_points[0];
							        StartCoroutine ("Inst");
	}
	
	IEnumerator  Pause ( float sec   ){
	
		// Zero pauses with no timeout, and spawning resumes only through Play.
		if (sec == 0)	pause = true;
		else {
		print ("Instantiater Pause");
	
			pause = true;
		
			yield return new WaitForSeconds (sec);
	
		
			pause = false;
			}
		
	}
	
	public void  Play (){
	    pause = false;	
	}

    RaycastHit hit;
	
	int random_point;
	
	/////////Instatiate
	public bool trow_level;
	
	GameObject temp_obj;
	  
	IEnumerator  Inst (){
		for (;;) {
			
			if (!pause)
			if (GameObject.FindGameObjectsWithTag ("enemy_man").Length < enemy_count) {
	            		print("inst");
				random_point = Random.Range (0, spawm_points.Length);
				Physics.Raycast (spawm_points[random_point].transform.position, player.transform.position - spawm_points[random_point].transform.position, out hit, 1000f);
			
				// Spawns only when the ray from the point toward the player hits nothing or hits
				// something not tagged Player.
				if (hit.collider == null || hit.collider.gameObject.tag != "Player")
				{
					temp_obj=(GameObject)Instantiate (enemy_prefab[Random.Range (0, enemy_index)], spawm_points[random_point].transform.position, Quaternion.identity);
	                 
	                 if(trow_level) temp_obj.SendMessage("OnlyTrow",points_for_trow[random_point],SendMessageOptions.DontRequireReceiver);
	        			
	             }
              }
                yield return new WaitForSeconds (wave_time); 
		}
	}
}
