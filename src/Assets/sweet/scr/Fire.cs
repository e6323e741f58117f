using UnityEngine;

public class Fire : MonoBehaviour {
	
	
	
	public int fire_demage;//повреждения
	
	public Fire (){
	 fire_demage = 30;
	}
	
	
	public void  Start (){
	
	}
	
	
	public void  OnParticleCollision (GameObject hit){//при попадании огня он повреждает
		print(hit.name);
		
		if(hit.tag == "enemy")
		{
			
				hit.SendMessage("AddDemage",fire_demage,SendMessageOptions.DontRequireReceiver);//повреждения
			hit.SendMessage("StartFire",fire_demage,SendMessageOptions.DontRequireReceiver);//вкл. системы огня на враге
		}
	}
}
