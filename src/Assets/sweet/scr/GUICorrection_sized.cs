/*
 * Places a GUITexture every frame in tenths of the screen, either at fixed screen coordinates or
 * at a world point projected through the main camera. Awake can start a coroutine that grows the
 * scale and one that destroys the object after time_des seconds; NewSize supplies the world point
 * and size.
 */
using UnityEngine;
using System.Collections;

public class GUICorrection_sized : MonoBehaviour {
	
	//------изменения размера----------
	public float xp;//координата нового положения по оси х 
	public float yp;//координата нового положения по y
	
	public float xs;//размер по х 
	public float ys;//размер по y
	//--------allive--------------------
	public bool WorldPosition;
	public Vector3 WorldPos;
	public Vector3 correct;
	public bool root_pos;
	private Camera cam;//для aim
	public bool fixedsize;//нужно ли ставить фиксированные размеры
	public bool center;//увеличитьние с центра
	public float size;
	
	//------временное время экисания------
	public bool timer_need;
	public float time_des;
	//-----------------------------------
	
	
	private float screenx;
	private float screeny;
	
	public bool scaling;//пересайзинг
	public GUICorrection_sized (){
		size = 1; time_des = 1;
	}
	
	
	
	/// <summary>
	/// The camera is looked up only here, so WorldPosition must be set before the object wakes.
	/// </summary>
	public void  Awake (){

		//-----------------------
		if(WorldPosition) cam =  GameObject.FindGameObjectWithTag("MainCamera").camera;
		//-------------------------
		if(timer_need)
			StartCoroutine("Timer");
		if(scaling)
			StartCoroutine("Scaling");
	}

	
	public void Update (){
			 
		
		
		//узнаём размер экрана
		screeny = Screen.height/10;
		// Integer division happens before the float assignment: 1366 wide gives 136, not 136.6.
		screenx = Screen.width/10;
		
		if(!WorldPosition){
		if(fixedsize){//оффсетная вставка
			
			// With fixedsize the width also follows screen height, e.g. height 768, xs 2, size 1
			// gives 76*2 = 152 pixels.
			guiTexture.pixelInset = new Rect(screenx*xp ,screeny*yp ,screeny*xs*size,screeny*ys*size);
			if(center)
			guiTexture.pixelInset = new Rect(screenx*xp-guiTexture.pixelInset.width/2,screeny*yp - guiTexture.pixelInset.height/2,screeny*xs*size,screeny*ys*size);
		}else{
			guiTexture.pixelInset = new Rect(screenx*xp ,screeny*yp ,screenx*xs*size,screeny*ys*size);
			if(center)
				guiTexture.pixelInset = new Rect(screenx*xp-guiTexture.pixelInset.width/2,screeny*yp - guiTexture.pixelInset.height/2,screenx*xs*size,screeny*ys*size);
		}
		}
		else
		{///для прицела
			
			// The projected point is measured from the screen centre; the half-width subtracted is
			// last frame's inset width, read before this line replaces it.
			guiTexture.pixelInset = new Rect(cam.WorldToScreenPoint(WorldPos).x - Screen.width/2 - guiTexture.pixelInset.width/2,
											cam.WorldToScreenPoint(WorldPos).y - Screen.height/2 ,
											screeny*xs*size ,screeny*ys*size);
			
			//корректируем на размеры
			if(root_pos){
			Rect root_x = guiTexture.pixelInset; root_x.x = transform.root.guiTexture.pixelInset.x; guiTexture.pixelInset = root_x;
			Rect root_y = guiTexture.pixelInset; root_y.y = transform.root.guiTexture.pixelInset.y; guiTexture.pixelInset = root_y;
			}
			
			//корректировка в разных разрешениях
			
			Rect corr_y = guiTexture.pixelInset; corr_y.y = guiTexture.pixelInset.y+screenx*correct.y; guiTexture.pixelInset = corr_y;
			Rect corr_x = guiTexture.pixelInset; corr_x.x = guiTexture.pixelInset.x+screeny*correct.x; guiTexture.pixelInset = corr_x;
			
			
		}
		
		
		
		
	}
	
	public IEnumerator Scaling (){
		float s = 0;
		while(s < 30)
		{
			// Thirty steps of 0.01 add 0.3 in total to the x and y scale.
			transform.localScale = new Vector3(transform.localScale.x +0.01f, transform.localScale.y, transform.localScale.z);
			transform.localScale = new Vector3( transform.localScale.x, transform.localScale.y + 0.01f, transform.localScale.z);
			
			
			
			yield return new WaitForSeconds(0.01f);
			s += 1;
		}
	}
	public void NewSize ( Vector4 s){
		print(s);
		// The size is the reciprocal of w, clamped to 0.3..1: w 2 gives 0.5, w 5 gives 0.3, w 0.5
		// or 0 gives 1.
		size = 1/s.w;
		if(size < 0.3f)
			size = 0.3f;
		if(size >1)
			size = 1;
		WorldPos.x = s.x;
		WorldPos.y = s.y;
		WorldPos.z = s.z;
	}
	
	public IEnumerator Timer() {
		yield return new WaitForSeconds(time_des);
		Destroy(gameObject);
			}
}
