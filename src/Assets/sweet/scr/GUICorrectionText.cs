using UnityEngine;
using System.Collections;

public class GUICorrectionText : MonoBehaviour {
	
	//корректировка размера текста от разрешения экрана
	
	public float sizet;//размер шрифта
	public float xp;//координата нового положения по оси х 
	public float yp;//координата нового положения по y
	
	private float screenx;
	private float screeny;
	private float first_sizet;//размер и прозрачность до первого наезда
	private float first_alpha;
	
	public GUICorrectionText (){
	}
	
	public void Awake (){
		first_sizet = sizet;
		first_alpha = guiText.color.a;
	}
	
	public void Update (){
		
		//узнаём размер экрана
		screeny = Screen.height/10;
		screenx = Screen.width/10;
		guiText.pixelOffset = new Vector2(screenx*xp, screeny*yp);
		guiText.fontSize = (int)(screeny*sizet);
	}
	
	public IEnumerator Naezd (){//уменьшаем текст и проявляем его
		print("NAEZD");
		sizet = first_sizet;
		Color first_color = guiText.color; first_color.a = first_alpha; guiText.color = first_color;
		int n = 0;
		while(n < 20)
		{
			sizet -= 0.1f;
			Color text_color = guiText.color;
			text_color.a = guiText.color.a + 0.05f;
			guiText.color = text_color;
			yield return new WaitForSeconds(0.01f);
			n++;
		}
	}
}
