using UnityEngine;
using System.Collections;

public class Mission_Manager : MonoBehaviour {
	
	
	//------------------------типы миссий-------------------
	public Transform repair_mission;
	public Transform collect_mission;
	public Transform wait_mission;
	public Transform going_mission;
	public Transform kills_mission;
	public Transform killsome_mission;
	//	------------------числовая индикация-----------
	public GUIText collect_nums;
	
	//-----------------объекты миссийные----------
	public Rigidbody[] repair_mission_objects;
	public Rigidbody[] collect_mission_objects;
	public Rigidbody[] going_mission_points;
	
	//----------------END---------------------
	
	
	//-----------------прочие особенности
	public int index_mission;//индекс завершения
	public GameObject manager;//контроллер сложности
	
	//-------------------------------------
	private bool mission_complete;//состояние вып - не вып
	
	public Mission_Manager (){
	}
	
	
	/////////////////////////////////////
	/////////////////////////////////////
	/////////////////////////////////////
	//функции
	public void  Awake (){
		
				manager = GameObject.FindGameObjectWithTag("manager");//какждая миссия получает менеджер сложности
				
				repair_mission = transform.Find("repair");
				collect_mission =  transform.Find("collect");
				wait_mission =  transform.Find("waiting");
				going_mission =  transform.Find("going");
				kills_mission =  transform.Find("kills");
				killsome_mission =  transform.Find("kill_some");
				
				//-----------числовой индикатор сбора------------------
				collect_nums = collect_mission.Find("nums").guiText;
				
				
				
				if(repair_mission.gameObject.activeInHierarchy)//если миссия ремонта
				{
					repair_mission_objects =  repair_mission.gameObject.GetComponentsInChildren<Rigidbody>();//находим объекты
					index_mission = repair_mission_objects.Length;//число которое нужно собрать
				}
				if(collect_mission.gameObject.activeInHierarchy)//если миссия сбора
				{
					collect_mission_objects = collect_mission.gameObject.GetComponentsInChildren<Rigidbody>();//находим объекты
					index_mission = collect_mission_objects.Length;//число которое нужно собрать
					collect_nums.text = collect_mission_objects.Length.ToString();//выдаём количество которое нужно собрать
					
				}
				if(going_mission.gameObject.activeInHierarchy)//если миссия бега
				{
					going_mission_points = going_mission.gameObject.GetComponentsInChildren<Rigidbody>();//находим объекты
					index_mission = going_mission_points.Length;//число которое нужно собрать
				}
				
				
				
				
				StartCoroutine("SetHelps");//выдаём индикаторам типы миссий для сложности
				
				}
	
	public IEnumerator SetHelps (){
		yield return new WaitForSeconds(0.1f);
		if(kills_mission.gameObject.activeInHierarchy)//если активна миссия убивай
			manager.SendMessage("MissionTupe","kills",SendMessageOptions.DontRequireReceiver);
		
		if(collect_mission.gameObject.activeInHierarchy)//если активна миссия сбора
			manager.SendMessage("MissionTupe","collect",SendMessageOptions.DontRequireReceiver);
		
		if(going_mission.gameObject.activeInHierarchy)//если активна миссия бега
			manager.SendMessage("MissionTupe","going",SendMessageOptions.DontRequireReceiver);
		if(wait_mission.gameObject.activeInHierarchy)//если активна миссия езжай
			manager.SendMessage("MissionTupe","waiting",SendMessageOptions.DontRequireReceiver);
		if(killsome_mission.gameObject.activeInHierarchy)//если активна миссия убей нескольких
			manager.SendMessage("MissionTupe","cach",SendMessageOptions.DontRequireReceiver);
		if(repair_mission.gameObject.activeInHierarchy)//если активна миссия ремонта
			manager.SendMessage("MissionTupe","repair",SendMessageOptions.DontRequireReceiver);
	}
	
	
	/////////////////////////////////////
	/////////////////////////////////////
	/////////////////////////////////////
	/////////////////////////////////////
	//основные функции
	
	public  void ready (){//Результат выполнение миссии
			print("ready");
			audio.Play();//звук
			
			if(!mission_complete)//если миссия ещё не выполнена
			{
				//---------------если активна миссия ремонта
				if(repair_mission.gameObject.activeInHierarchy)
				{
					index_mission--;//уменьшаем количество оставшихся
					if(index_mission == 0)
					{
						mission_complete = true;
						//win
						manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);	
					}
				}
				//---------------если активна миссия сбора
				if(collect_mission.gameObject.activeInHierarchy)
				{
					index_mission--;//уменьшаем количество оставшихся
					collect_nums.text = index_mission.ToString();//выдаём количество оставшихся
					if(index_mission == 0)
					{
						mission_complete = true;
						manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);	
					}
				}
				//---------------если активна миссия бега
				
				if(going_mission.gameObject.activeInHierarchy)
				{
					index_mission--;//уменьшаем количество оставшихся
					if(index_mission == 0)
					{
						mission_complete = true;
						manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);		
					}
				}
				
								
				
				//---------------если активна миссия езжай
				if(wait_mission.gameObject.activeInHierarchy)
				{
					mission_complete = true;
					manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);		
				}
				
				//---------------если активна миссия убивай
				if(kills_mission.gameObject.activeInHierarchy)
				{
					mission_complete = true;
					manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);		
				}
				
				if(killsome_mission.gameObject.activeInHierarchy)//если активна миссия убей нескольких
				{
					mission_complete = true;
					print("Kill_Some_Win");
					manager.SendMessage("Win",SendMessageOptions.DontRequireReceiver);		
					
				}
				
				
				
			}
			
			
		}
	
	public void lose ()
		{
			if(!mission_complete)
			{
				mission_complete = true;
				manager.SendMessage("dead",false,SendMessageOptions.DontRequireReceiver);	
			}
		}
	

}
