using UnityEngine;

public class Col_cam : MonoBehaviour {
	
	
	
	public Col_cam (){
	}
	
	
	public void  OnTriggerStay (){
		print("Collicion Camera stay");
		transform.root.gameObject.SendMessage("CamColTrue",SendMessageOptions.DontRequireReceiver);
	}//определения коллизии камеры тригером - внешним коллайдеров - указателем - если да то включает
	
	public void  OnTriggerExit (){
		print("Collicion Camera exit");
		transform.root.gameObject.SendMessage("ColCamFalse",SendMessageOptions.DontRequireReceiver);
	}//определения коллизии камеры доустимость
}
