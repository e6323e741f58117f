using UnityEngine;
using System.Collections;

public class Canibal_II_fat : MonoBehaviour {
	
	public bool pause = false;//событие для паузы 
	public bool wait_player;//если не true то игрок сразу становиться целью 
	
	private RaycastHit rayhit;
	
	private NavMeshAgent agent;//агент для передвижения по карте
	private Animator anim;//аниматор персонажа
	private GameObject target;//цель - игрок по умолчанию
	private bool run;
	
	
	private int hirt1_anim;
	private int hirt1_null;
	
	public int health = 100;//здоровье - 100 ети

	public float index_anim = 5;//индекс попадания
	private Vector3 ragdoll_forse_dir;//вектор направления отрыва от игрока
	public float weapon_force = 10;//вес пули по умолчанию 10
	public bool dead;
	public Rigidbody[] ragdoll_colliders;//коллаедры костей "рэгдолла"
	public Collider[] hit_colliders;//коллаедры косте для попадания
	
	//---------------для удара------------------
	
	private int hit1;
	private int hit2;
	private int hit3;
	private int hit4;
	private int hit5;
	private int hit6;
	private int hit7;
	
	private bool can_hit = true;
	public int strong = 10;//сила удара
	//------------------------------------------
	
	
	private string state = "wait";//состояние проснулся или нет
	private bool headshoot;
	
	private  GameObject gamemanager;//контролер разных состояний о игре напр. Число врагов и тд//
	
	public AudioClip[] die_sounds;
	public AudioClip[] headshoot_sounds;
	public AudioClip[] hit_sounds;
	
	//-----------------------------------
	
	public float dist;
	private Vector3 rel_dir;
	private Vector3 trans_pos;
	
	//-----------------------------------
	
	private bool am_is_here;//если враг показывается долой
	
	//------------------------------------
	
	private float angle_to;//угол в который смотрит враг
	
	public Texture enemy_ind;//показывалка положения врага
	
	public void  Awake (){
					
				anim =  GetComponent<Animator>();//вставить аниматор//
				agent = GetComponent<NavMeshAgent>();//вставить агента//
				target = GameObject.FindGameObjectWithTag("Player");//найти игрока//
				ragdoll_colliders = gameObject.GetComponentsInChildren<Rigidbody>();//найти компоненты рэгдолла//
				gamemanager = GameObject.FindGameObjectWithTag("manager");//найти игровой менеджер//
				print(Vector3.Distance(target.transform.position, transform.position));
//-----------------находим аним хэши--------------------
				
				hirt1_anim = Animator.StringToHash("hirts.Hirts");
				hirt1_null = Animator.StringToHash("hirts.null");
				
				hit1 = Animator.StringToHash("Base Layer.hit1");
				hit2 = Animator.StringToHash("Base Layer.hit2");
				hit3 = Animator.StringToHash("Base Layer.hit3");
				hit4 = Animator.StringToHash("Base Layer.hit4");
				hit5 = Animator.StringToHash("Base Layer.hit5");
				
//------------------------------------------------------
				StartCoroutine("wait");
				
				}

	public IEnumerator UpdateTarget (){//обновленя цели для того чтобы враги принимали мясо как цель сейчас врагам поподаеться игрок
		target = GameObject.FindGameObjectWithTag("meat");	
		yield return new WaitForSeconds(30);
		target = GameObject.FindGameObjectWithTag("Player");
		}
	
	public void Stop (){
		print("STOP666666666666666666");
		gameObject.tag = "meat";
		state = "stay";
		anim.SetBool("idle",true);
		anim.applyRootMotion = false;
		audio.Stop();
		agent.Stop(true);
		
		}//функция остановки беганья"//
	
	public void Update (){
		
		
		
		if(!dead && !pause){
		
		
		trans_pos = transform.position;
		rel_dir = target.transform.position - trans_pos;
		dist = Vector3.Distance(target.transform.position, transform.position);
	//----------------------------условие для ИНДИКАЦИИ---------------------------------
				if(dist < 60){
				// rel_dir points from this enemy to the player, so an angle_to near 0 means the
				// enemy is straight behind where the player faces; the result is a signed angle in
				// degrees, -180..180.
				angle_to = Mathf.Atan2(Vector3.Dot(Vector3.up  , Vector3.Cross(target.transform.TransformDirection(Vector3.forward), rel_dir.normalized))
				,Vector3.Dot( target.transform.TransformDirection(Vector3.forward), rel_dir.normalized) ) * 180f / Mathf.PI;
				print(rel_dir);
				print(angle_to);
				// The indicator shows only for the half-space behind the player, within 60 units.
				if(!(angle_to >= 90) && !(angle_to <= -90))
					am_is_here = true;
				else
					am_is_here = false;
				}else
					am_is_here = false;
	//-------------------------------------------------------------------------------------
		
			
			if (state == "go"){
								anim.SetBool("hits",false);
								anim.applyRootMotion = false;
				agent.updatePosition = true;
				agent.updateRotation = true;
				agent.SetDestination(target.transform.position);
				// Attack starts under 15 but only ends at 17 or more, so the 2-unit gap keeps the
				// state from flipping every frame at the boundary.
				if(dist < 15){
					state = "attak";
					print("attak");
				}
			}
				
			if(state == "attak"){//условие атаки//
				
				if(dist < 17){
				agent.Stop(true);
				agent.SetDestination(target.transform.position);
								anim.SetBool("hits",true);
				
			// can_hit allows one Hit per hit animation and is re-armed only while layer 0 is in a
			// transition; these hashes must match the controller's state paths exactly.
			if(anim.GetCurrentAnimatorStateInfo(0).nameHash == hit1 && can_hit == true && !anim.IsInTransition(0))
			{
				can_hit = false;
				StartCoroutine("Hit");
				
			}
			if (anim.GetCurrentAnimatorStateInfo(0).nameHash == hit2 && can_hit == true && !anim.IsInTransition(0)) {
				can_hit = false;
				StartCoroutine("Hit");
				
			}
			
			if(anim.GetCurrentAnimatorStateInfo(0).nameHash == hit3 && can_hit == true && !anim.IsInTransition(0))
			{
				can_hit = false;
				StartCoroutine("Hit");
				
			}
			if(anim.GetCurrentAnimatorStateInfo(0).nameHash == hit4 && can_hit == true && !anim.IsInTransition(0))
			{
				can_hit = false;
				StartCoroutine("Hit");
				
			}
			if(anim.GetCurrentAnimatorStateInfo(0).nameHash == hit5 && can_hit == true && !anim.IsInTransition(0))
			{
				can_hit = false;
				StartCoroutine("Hit");
				
			}
			if(anim.IsInTransition(0))
			{
				can_hit = true;
			}
			
				}else
					
					state = "go";
			}
		
	}
		
	}
	
		
		public void OnGUI(){
		
		if(am_is_here && !dead && !pause){
			
			// Same as (70 - dist) / 60: dist 10 gives 1, dist 40 gives 0.5, dist 60 gives about
			// 0.17; closer than 10 goes above 1.
			float alpha = (60-dist+10)*(0.25f/15);
		
			Color alpha_update = GUI.color;
			alpha_update.a = alpha;
			GUI.color = alpha_update;
			// The texture is drawn just under the screen centre and rotated about it, so it points
			// at the enemy around the centre.
			GUIUtility.RotateAroundPivot(angle_to,new Vector2(Screen.width/2,Screen.height/2));
			GUI.DrawTexture(new Rect(Screen.width/2-50,Screen.height/2,100,100), enemy_ind, ScaleMode.ScaleToFit, true, 0);
			
			
			
		}
		
				
	}// индификация пляцу вдруг врага//
	
	
	public IEnumerator Hit () {
		// Damage lands 0.5 s after the swing starts and is skipped if paused or dead by then.
		yield return new WaitForSeconds(0.5f);
		print("I AM KILL YOU");
			
				
				if(!pause && !dead) target.SendMessage("AddDemage",strong,SendMessageOptions.DontRequireReceiver);//повреждения игрока//
			
		
	}
	
	public void Pause(){
		
		// Dead destroys the animator and agent, so pause and resume must not touch them
		// afterwards.
		if(dead) return;
		pause = true;
		anim.speed = 0;
		audio.Pause();
		agent.Stop(true);
	}//пауза//
	
	public void Play(){
		
		if(dead) return;
		pause = false;
		anim.speed = 1;
		audio.Play();
		agent.Stop(false);
	}//из паузы//
		
	public void AddDemageRoot (int demage){// если умрет или будет мертв
			// Cleared here so a body-shot kill is never reported as a headshot left over from an
			// earlier Head call.
			headshoot = false;
			health -= demage;
			if(health <= 0 )
		    	StartCoroutine(Dead());
		}
		
	public IEnumerator wait (){//показываем его появление//
		
		if(!wait_player)
		{
			if(!dead)
			{
				yield return new WaitForSeconds(1);
				anim.SetBool("idle",false);
			
				state = "go";
			}
		}
		else
		while(true){
			// Uses trans_pos and rel_dir as Update last set them; the ray starts 5 units toward
			// the player and is cast once per second.
			Physics.Raycast(trans_pos+ rel_dir.normalized*5,rel_dir, out rayhit, 1000);
			if(rayhit.collider !=null && rayhit.collider.gameObject.tag == "Player")
			{
				print("I AM SEE YOU");
				if(!dead)
				{
					anim.SetBool("idle",false);
					state = "go";
					
					print("GOOOOOOOOOOOOOOO");
					// wait was started by name, so this ends the loop.
					StopCoroutine("wait");
				}
			}
			yield return new WaitForSeconds(1);
		}
		
	}
	
	public void Head (int demage){// если умрет или будет мертв от попадения в голову
			print("HEADSHOOT111111111111111");
			health -= demage;
			if(health <= 0 )
			{
				print("AddDemage");
				headshoot = true;
		    	StartCoroutine(Dead());
			}
		}
		
	public IEnumerator Dead (){//функция смерти
			
			// Later lethal hits start Dead again, but this guard makes them do nothing.
			if(!dead){
				
				
			//--------------выдаём что убили--------------------------
				
			dead = true;
			// The animator goes before the bones are made non-kinematic, so physics alone drives
			// the ragdoll.
			Destroy(anim);//уничтожаем аниматор//
			Destroy(agent);//уничтожаем агента//
			ragdoll_forse_dir = transform.position - target.transform.position;//вектор смещения элементов//
			
			
			
			foreach(Collider col in hit_colliders)//уничтожаем коллайдеры//
				Destroy(col);
			if(headshoot)
			{
				// The sound arrays need at least one clip each, or the index is out of range.
				audio.PlayOneShot(headshoot_sounds[Random.Range(0,headshoot_sounds.Length)]);// звуки//
				gamemanager.SendMessage("IamHereHeadshoot", transform.position,SendMessageOptions.DontRequireReceiver);//говорит о том что убит в координатке//
			}
			else
			{
				gamemanager.SendMessage("IamHere", transform.position,SendMessageOptions.DontRequireReceiver);//говорит о том что убит в координатке//
				audio.PlayOneShot(die_sounds[Random.Range(0,die_sounds.Length)]);
			}
			//---------------------------------------------------
			
			
			//выдаём силу и точку приложения
			
			foreach (Rigidbody rc in ragdoll_colliders)//включаем все коллайдеры кроме игока//
				{
				rc.isKinematic = false;
				rc.collider.isTrigger = false;
				// Body parts never collide with the player's collider.
				Physics.IgnoreCollision(rc.collider,target.collider);
				}
			
			
				
			
			
			// Indexes follow the GetComponentsInChildren order from Awake, so at least 10 bodies
			// are needed; index_anim 1 and 4 push the same body, and values outside 0..5 add no
			// force.
			if(index_anim == 0)ragdoll_colliders[9].AddForce(ragdoll_forse_dir.normalized*weapon_force, ForceMode.Impulse);//если попал сюда то кидаем с точкой приложения на коллайдер
			if(index_anim == 1)ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized*weapon_force, ForceMode.Impulse);//если попал сюда то кидаем с точкой приложения на коллайдер
			if(index_anim == 2)ragdoll_colliders[3].AddForce(ragdoll_forse_dir.normalized*weapon_force, ForceMode.Impulse);//если попал сюда то кидаем с точкой приложения на коллайдер
			if(index_anim == 3)ragdoll_colliders[1].AddForce(ragdoll_forse_dir.normalized*weapon_force, ForceMode.Impulse);//если попал сюда то кидаем с точкой приложения на коллайдер
			if(index_anim == 4)ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized*weapon_force, ForceMode.Impulse);//если попал сюда то кидаем с точкой приложения на коллайдер
			if(index_anim == 5)ragdoll_colliders[8].AddForce(ragdoll_forse_dir.normalized*weapon_force, ForceMode.Impulse);//если попал сюда то кидаем с точкой приложения на коллайдер

		
			
			
				// The body lies 5 s, loses its colliders, and the object is removed 1 s later.
				yield return new WaitForSeconds(5);
			//уничтожаем коллайдер
			
			foreach (Rigidbody rc in ragdoll_colliders)
				Destroy(rc.collider);//уничтожаем коллайдеры
				
				//просто ждём
			
			
			yield return new WaitForSeconds(1);
			Destroy(gameObject);
			}
			
		}
		
		
				
	
	
}
