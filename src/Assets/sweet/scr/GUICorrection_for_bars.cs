using UnityEngine;

public class GUICorrection_for_bars : MonoBehaviour {
	
	
	//корректировка размера худа от разрешения экрана
	
	
	public float xp;//координата нового положения по оси х 
	public float yp;//координата нового положения по y
	
	public float xs;//размер по х 
	public float ys;//размер по y
	
	public bool fixedsize;//нужно ли ставить фиксированные размеры
	public bool center;//увеличитьние с центра
	
	private float screenx;
	private float screeny;
	
	public GUICorrection_for_bars (){
	}
	
	
	
	

	
	public void Update (){
			 
		
		//узнаём размер экрана
		screeny = Screen.height/10;
		screenx = Screen.width/10;
		if(fixedsize){//оффсетная вставка
			guiTexture.pixelInset = new Rect(screenx*xp ,screeny*yp ,screeny*xs,screeny*ys);
			if(center)
			guiTexture.pixelInset = new Rect(screenx*xp-guiTexture.pixelInset.width/2,screeny*yp - guiTexture.pixelInset.height/2,screeny*xs,screeny*ys);
		}else{
			guiTexture.pixelInset = new Rect(screenx*xp ,screeny*yp ,screenx*xs,screeny*ys);
			if(center)
				guiTexture.pixelInset = new Rect(screenx*xp-guiTexture.pixelInset.width/2,screeny*yp - guiTexture.pixelInset.height/2,screenx*xs,screeny*ys);
		}
		
		
	}
	
	public void AddSize ( float size){
		xs= 0.24f*size*0.1f;
		if(xs >= 2.4f)
			xs = 2.4f;
	}
	
	
}
