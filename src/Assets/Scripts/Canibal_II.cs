/*
 * Drives one enemy that chases the player, fights in melee, throws rocks and dies as a ragdoll.
 * Awake caches components and animator state hashes, then the wait coroutine switches the enemy to
 * running, either after a random delay or once it sees the player. While running, SetDost keeps
 * pointing the NavMeshAgent at the target. Each frame Update chooses between melee (Hit) and a
 * throw (TrowRock) by distance. Damage enters through Demage, AddDemageRoot and Head, and Dead
 * turns the body into a ragdoll, reports the death to the game manager and removes the object. The
 * flags run, trow, only_trow, trowing, infire, pause and dead are shared by Update, the coroutines
 * and the outside calls.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Canibal_II : MonoBehaviour
{
   /// <summary>
   /// Set by Pause and Play; Update, OnGUI, SetDost, TrowRock and Hit do nothing while it is true.
   /// </summary>
   public  bool         pause;                                // пауза

   /// <summary>
   /// When true, wait polls for line of sight every second instead of starting the chase after a
   /// random delay.
   /// </summary>
   public  bool         wait_player;                          // жду игрока
   private NavMeshAgent agent;                                // Агент пути
   private Animator     anim;                                 // Аниматор
   private GameObject   target;                               // Цель
   /// <summary>
   /// Lowered by AddDemageRoot and Head, which start Dead once it reaches 0 or below; e.g. 100
   /// minus three hits of 40 gives 60, 20, -20, so the third hit kills.
   /// </summary>
   public  int          health               =                100;
   /// <summary>
   /// Stored by Demage; in Dead it selects which ragdoll rigidbody gets the death impulse, and
   /// values outside 0..6 apply no impulse; the default 5 pushes element 8.
   /// </summary>
   public  float        index_anim           =                5;
   /// <summary>
   /// Points from the target to this enemy, so the impulse in Dead throws the body away from the
   /// target.
   /// </summary>
   private Vector3      ragdoll_forse_dir;
   public  float        weapon_force         =                10;
   public  bool         dead;                                 // Ну тут все понятно))))
   public  bool         can_trow             =                true;
   /// <summary>
   /// Set by OnlyTrow: the enemy no longer runs or fights in melee, re-arms trow after every throw,
   /// and keeps colliding with its target after death.
   /// </summary>
   public  bool         only_trow;                            // !!!!!!!!!!!!!!!!!!ОЧЕНЬ ВАЖНО!!!!!!!!!!!!!
   /// <summary>
   /// One-shot permission for a throw, cleared when a throw starts; in this file only TrowRock (for
   /// only_trow) and OnlyTrow set it back. If it is serialized as false, Awake turns it on when
   /// Random.Range(0, 10) gives 0 or 1, a 20% chance, and only if can_trow.
   /// </summary>
   public  bool         trow                 =                true; // могу бросить
   public  GameObject   rock;                                 // Камень брошенный
   public  Rigidbody[]  ragdoll_colliders;                    // Массив коллайдеров ragdol
   /// <summary>
   /// Destroyed in Dead before the ragdoll takes over; must be assigned, because Dead iterates it.
   /// </summary>
   public  Collider[]   hit_colliders;

   
   /// <summary>
   /// Hashes of states in animator layer 1; hirt1_null marks that layer as idle, so Demage may
   /// start a new hurt animation.
   /// </summary>
   private int          hirt1_anim;
   private int          hirt1_null;

   /// <summary>
   /// The seven melee states; Update starts Hit only while layer 0 plays one of them.
   /// </summary>
   private    int       hit1;                                 // Хэш имя аниматора hit1
   private    int       hit2;
   private    int       hit3;
   private    int       hit4;
   private    int       hit5;
   private    int       hit6;
   private    int       hit7;

   /// <summary>
   /// True while chasing; SetDost retargets only while it is set, and Demage and every throw clear
   /// it.
   /// </summary>
   private    bool      run;
   /// <summary>
   /// True while TrowRock is between its start and its end, so Play can restart a throw that Pause
   /// stopped midway.
   /// </summary>
   private    bool      trowing;                              // бросок начат

   /// <summary>
   /// Cleared when Hit starts and restored during any layer-0 transition, which limits damage to
   /// one Hit per melee animation.
   /// </summary>
   private    bool      can_hit              =                true;                            
   private    int       run_anim_ind;
   private    int       stay_agresive;

   /// <summary>
   /// Damage passed to the target's AddDemage by Hit.
   /// </summary>
   public     int       strong               =                10;
   /// <summary>
   /// Chosen by the killing call (Head sets it, AddDemageRoot clears it); Dead uses it to pick the
   /// sound and the manager message.
   /// </summary>
   private    bool      headshoot;

   private    GameObject gamemanager;

   public     AudioClip[]   die_sounds;
   public     AudioClip[]   headshoot_sounds;
   public     AudioClip[]   hit_sounds;
   public     AudioClip[]   skream_sounds;
   public     AudioClip     step_sound;
   public     AudioClip     trow_sound;

   private    RaycastHit rayhit;
   /// <summary>
   /// Throw range in world units; OnlyTrow resets it to 15.
   /// </summary>
   public     int        trow_dist             =                15;
   /// <summary>
   /// Refreshed only by Update; TrowRock reads whatever value was last stored.
   /// </summary>
   private    float      dist;

   private    int hash_name;

   /// <summary>
   /// Cached position, refreshed only while Update's main block runs; TrowRock and Dead use this
   /// cached value for the rock spawn and the reported death point.
   /// </summary>
   private    Vector3 trans_pos;
   private    Vector3 rel_dir;

   public     Texture    enemy_ind;

   /// <summary>
   /// True when OnGUI should draw the direction indicator.
   /// </summary>
   private    bool       am_is_here;

   private    float      angle_to;

   public     GameObject fire_particles;
   private    GameObject temp_fire;

   private    GameObject[] spawm_points;

   /// <summary>
   /// Once set by StartFireRoot or StartPlazmaRoot, nothing in this class clears it, so the normal
   /// behaviour in Update and SetDost stops for good.
   /// </summary>
   private    bool       infire;

   public     AudioClip     fire_scream;

   public     GameObject skelet;

   public void Awake()                                                             // Функция конструктор
   {
      // Random.Range(0, 10) returns an integer from 0 to 9, so values 0 and 1 pass, 2 out of 10.
      if ( UnityEngine.Random.Range(0, 10) < 2)                                    // с 20% шансом бросить камень первый раз
      {
         if (can_trow) trow = true;
      }                                                             
      anim = GetComponent<Animator>();
      agent       =    GetComponent <NavMeshAgent>();
      // Every distance, raycast and SendMessage later goes to this object until OnlyTrow replaces
      // it, so a tagged Player must exist.
      target      =    GameObject.FindGameObjectWithTag("Player");                 // выстявляем цель
      // Collects every child rigidbody in hierarchy order; Dead indexes this array by position up
      // to element 9, so the hierarchy order matters.
      ragdoll_colliders = gameObject.GetComponentsInChildren<Rigidbody>();
      gamemanager = GameObject.FindGameObjectWithTag ("manager");                  // находим объект игровой логики по тэгу
//______________________________________________________________________________Инициализируем индексы анимаций
      hirt1_anim   =       Animator.StringToHash("hirts.Hirts");
      hirt1_null   =       Animator.StringToHash("hirts.null");

      hit1         =       Animator.StringToHash("Base Layer.hit1");
      hit2         =       Animator.StringToHash("Base Layer.hit2");
      hit3         =       Animator.StringToHash("Base Layer.hit3");
      hit4         =       Animator.StringToHash("Base Layer.hit4");
      hit5         =       Animator.StringToHash("Base Layer.hit5");
      hit6         =       Animator.StringToHash("Base Layer.hit6");
      hit7         =       Animator.StringToHash("Base Layer.hit7");

      run_anim_ind =       Animator.StringToHash("Base Layer.Runs");
      stay_agresive=       Animator.StringToHash("Base Layer.stay_agresive");
//--------------------------------------------------------------------------------
      StartCoroutine("wait");                                                      // вызываем корутину wait
   } // Конец функции конструктера


   public void Update()                                                            // основная функция
   {                                        
                                                                                   // ВСЯ ИГРОВАЯ ЛОГИКА ПРИВИЬКАТЬ К ЭТОЙ ФУНКЦИИ
      if ( !dead && !pause && infire == false)                                 // Если не мертв
      {
         // These three values are also read by wait, TrowRock, OnGUI and Dead, which run outside
         // this block.
         trans_pos = transform.position;                                           // моя позиция
         rel_dir   = target.transform.position - trans_pos;                        // направление на цель
         dist      = Vector3.Distance(target.transform.position, trans_pos);       // дистанция до цели

         if (dist < 60)                                                            // цель рядом - считаем угол для индикатора
         {
            Vector3 target_forward = target.transform.TransformDirection(Vector3.forward);
            // Atan2 of the up part of the cross product and the dot product gives a signed yaw
            // from the target's forward, from -180 to 180; with forward (0,0,1) and the enemy
            // straight to the right (1,0,0) the cross is (0,1,0), so the result is atan2(1, 0) =
            // 90.
            angle_to = Mathf.Atan2(Vector3.Dot(Vector3.up, Vector3.Cross(target_forward, rel_dir.normalized)), Vector3.Dot(target_forward, rel_dir.normalized)) * Mathf.Rad2Deg;
            am_is_here = angle_to < 90 && angle_to > -90;                          // показываем индикатор только спереди
         }
         else
            am_is_here = false;

         // Full-path hash of the current base-layer state, compared with hit1..hit7 and
         // run_anim_ind.
         hash_name = anim.GetCurrentAnimatorStateInfo(0).nameHash;                 // текущая анимация базового слоя

         if (run)                                                                  // если бегу
         {
            anim.SetBool("idle_run", true);
            // Root motion is turned off so the agent, not the animation, moves the body during the
            // chase.
            anim.applyRootMotion = false;

            if (hash_name == run_anim_ind && !audio.isPlaying)                     // звук шагов только во время бега
               audio.Play();
            else if (hash_name != run_anim_ind && audio.isPlaying)
               audio.Stop();

            if (dist < 15 && !only_trow)                                           // дистанция боя
            {
               // Melee range: the agent stops and the animator is sent into its hit states.
               agent.Stop(true);
               anim.SetBool("idle_run", false);
               anim.SetBool("hits", true);

               if ((hash_name == hit1 || hash_name == hit2 || hash_name == hit3 || hash_name == hit4 ||
                    hash_name == hit5 || hash_name == hit6 || hash_name == hit7) && can_hit && !anim.IsInTransition(0))
               {
                  can_hit = false;                                                 // один удар за анимацию
                  StartCoroutine("Hit");
               }
               // During any layer-0 transition the flag is re-armed, so the next hit animation
               // deals its own damage.
               if (anim.IsInTransition(0)) can_hit = true;
            }

            // At exactly 15 neither branch runs, and the animator flags keep their previous
            // values.
            if (dist > 15 && !only_trow)                                           // вне дистанции боя
            {
               agent.updatePosition = true;
               agent.updateRotation = true;
               anim.SetBool("hits", false);
               anim.SetBool("trow", false);
            }

            // Chasing enemies may throw on the way in; trow is cleared before the sight check, so
            // a throw blocked by cover is used up.
            if (dist < trow_dist && trow)                                          // можно бросить камень
            {
               print("I CAN TROW");
               trow = false;
               if (!only_trow)
               {
                  // The first collider hit within 200 units along the direction to the target must
                  // be tagged Player for the throw to start.
                  Physics.Raycast(trans_pos, rel_dir, out rayhit, 200);            // вижу ли игрока
                  if (rayhit.collider != null)
                  {
                     print(rayhit.collider.gameObject.name);
                     if (rayhit.collider.gameObject.tag == "Player")
                     {
                        run = false;
                        agent.Stop(true);
                        anim.SetBool("trow", true);
                        StartCoroutine("TrowRock");
                     }
                  }
               }
               else
               {
                  // A pure thrower skips the line-of-sight check.
                  run = false;
                  agent.Stop(true);
                  anim.SetBool("idle_run", false);
                  anim.SetBool("trow", true);
                  StartCoroutine("TrowRock");
               }
            }
         } // конец проверки run

         // Handles the standing thrower, whose run stays false, so the running block above never
         // sees it; it waits until layer 0 is not transitioning.
         if (trow && only_trow && dist < trow_dist && !anim.IsInTransition(0))    // только бросаю
         {
            print("stay agresive true");
            trow = false;
            run = false;
            agent.Stop(true);
            anim.SetBool("trow", true);
            StartCoroutine("TrowRock");
         }

         // Layer 1 still reports the hurt state but is transitioning out of it, so the hurt
         // reaction is ending; a non-thrower goes back to chasing.
         if (anim.GetCurrentAnimatorStateInfo(1).nameHash == hirt1_anim && anim.IsInTransition(1)) // анимация попадания закончилась
         {
            print("777777777777777777777777777777777777777777777");
            if (!only_trow)
            {
               run = true;
               anim.applyRootMotion = false;
               agent.Stop(false);
            }
            anim.SetBool("hirts", false);
            anim.SetBool("trow", true);
         }
      }  // конец проверки !dead

      //##########################################################################################################
      if (!dead && !pause && infire)                                    // Если в огненной ловушке
      {
         // The agent was sent to a spawn point by StartFireRoot; once within 15 units, Dead
         // starts. Dead sets dead before its first yield, so this branch stops on the next frame.
         if (Vector3.Distance(agent.destination, transform.position) < 15)
         {
            StartCoroutine("Dead");
         }
      }


   } // Конец Update

 

   public void OnGUI()
   {
      if (am_is_here && !dead && !pause)
      {
         // Alpha is (70 - dist) / 60; at dist 10 it is 1, at 40 it is 0.5, near 60 it is about
         // 0.17, and below 10 it goes above 1.
         float alpha = 1f / 60 * (60 - dist + 10);
         Color color          =     GUI.color;
         color.a              =     alpha;
         GUI.color            =     color;

         // Rotates the GUI matrix around the screen centre by the signed angle, so the texture
         // drawn just below the centre turns toward the enemy.
         GUIUtility.RotateAroundPivot(angle_to, new Vector2(Screen.width/2,Screen.height/2));

         
         GUI.DrawTexture(new Rect(Screen.width/2-50, Screen.height/2, 100,100),enemy_ind,ScaleMode.ScaleToFit,true,0);
      }

   } // конец ONGUI

   public IEnumerator StartFireRoot()
   {
      // The infire guard makes repeated fire hits start the burn only once.
      if (infire == false)
      {
         audio.PlayOneShot(fire_scream);
         // The fire effect is parented to the enemy so it follows it while it runs.
         temp_fire = (GameObject)Instantiate(fire_particles, transform.position, Quaternion.identity);
         temp_fire.transform.parent = transform;
         infire = true;                                  // Горим
         spawm_points = GameObject.FindGameObjectsWithTag("spawm_point");                 // Ищем все точки спавна

         // Needs at least one object tagged spawm_point; one is chosen at random as the flee
         // destination.
         agent.SetDestination(spawm_points[UnityEngine.Random.Range(0,spawm_points.Length)].transform.position);

         anim.SetBool("infire", true);
         yield return new WaitForSeconds(3);

         // Emission stops after 3 seconds, and Dead then runs unless Update has already started it
         // on reaching the spawn point.
         temp_fire.particleEmitter.emit = false; // прекращение выбрасывания партиклов
         StartCoroutine(Dead());
      }
   }

   public void StartPlazmaRoot()
   {
      if (infire == false)
      {
            infire = true;
            // Replaces the enemy at once with the skelet prefab 8.2 units lower; no Dead runs, so
            // no death sound, ragdoll or manager message follows.
            Instantiate(skelet, transform.position - new Vector3(0, 8.2F, 0), Quaternion.identity);
            Destroy(gameObject);
      }
   }

   public IEnumerator SetDost()                                                    // конутина установки направления
   {
      // Endless loop that stops only when the object is destroyed; between checks it waits half a
      // second, so the destination is at most 0.5 s out of date.
      while (true)                                                                 // вечный цикл
      {
         if (!dead && run && !pause && infire == false)                            // если жив и бегаю
         {
            agent.SetDestination(target.transform.position);                       // устанавливаем пункт назначения
         }
         yield return new WaitForSeconds(0.5f);                                    // ждем полсекунды
      }
   } // Конец SetDost

   public void OnlyTrow(GameObject point)
   {
      only_trow = true;                                                            
      trow      = true;                                                            
      // From now on the point, not the player, is used for distance, throw checks, Hit's message
      // and the ragdoll direction.
      target    = point;                                                           
      trow_dist =    15;                                                         //дистанция броска
   }

   public void Pause()
   {
      if (dead) return;
      // The running throw is stopped before it clears trowing, which is how Play knows to restart
      // it.
      StopCoroutine("TrowRock");
      pause = true;
      anim.speed = 0;
      audio.Pause();
      agent.Stop(true);
   }

   public void Play()
   {
      if (dead) return;
      // A restarted throw begins again from its 1.5-second wait.
      if (pause && trowing) StartCoroutine("TrowRock");                           // бросок, прерванный паузой, начинаем снова
      pause = false;
      anim.speed = 1;
      audio.Play();
      // Stop(false) resumes the agent toward its existing destination.
      agent.Stop(false);
   }

   public IEnumerator TrowRock()
   {
      trowing = true;
      // The rock appears 1.5 s after the throw begins, 6 units above the cached position.
      yield return new WaitForSeconds(1.5f);                                       // Ждем полторы секунды
      print("inst");
      // A death during the wait cancels the rock but still reaches the line that clears trowing.
      if (!dead && !pause)
      {
         audio.PlayOneShot(trow_sound);                                            // звук броска камня
         Instantiate(rock, trans_pos + new Vector3(0,6,0), Quaternion.identity);   // создаем бросок рядом с головой
         yield return new WaitForSeconds(1);                                       // Ждем 1 секунду

         print("Second Check");
         if (only_trow == false)
         {                                                                          //Если не только бросаю то снова бегу
            anim.SetBool("trow", false);                                           // Выключаем анимацию BROSHOK
            anim.SetBool("idle_run", true);                                        // Включаем анимацию бега
            print("run5555555555555555555555555");
            run = true;
            agent.Stop (false);
         }
         else                                                                      // Если все бросаю
         {
            print ("trow true");                                              // бросаю снова
            trow = true;
         }

         // After a pure thrower's throw, a target that is now beyond range switches it to running;
         // e.g. with trow_dist 15 and a last distance of 20 it starts chasing while trow stays
         // armed.
         if ( !(dist <= trow_dist) && only_trow == true)                           // если моя дистанция до цели больше чем дистанция броска
         {                                                                          // то выхожу из стояния
            anim.SetBool("trow", false);                                           // Выключаем анимацию BROSHOK
            anim.SetBool("idle_run", true);                                        // Включаем анимацию бега
            print("run5555555555555555555555555");
            run = true;
            agent.Stop (false);
         }
      } // end IF !dead && !pause
      trowing = false;
   } // конец TrowRock

   public IEnumerator Hit()
   {
      // Damage lands half a second after the hit animation is detected, and only if the enemy is
      // still alive and not paused.
      yield return new WaitForSeconds(0.5f);
      if (!pause && !dead)
         target.SendMessage("AddDemage", strong, SendMessageOptions.DontRequireReceiver);
   }

   public void Demage(float ind)                                                   // вызывается когда попадаем
   {
      if (!dead)
      {
         // The hit direction is kept even if no hurt animation starts, so a later death uses it
         // for the ragdoll push.
         index_anim = ind;
         agent.Stop (true);                                                        // не двигаемся
         // Root motion lets the hurt animation move the body while the agent is stopped; Update
         // turns it off again when the hurt state ends.
         anim.applyRootMotion = true;                                              // включаем root motion animations для воспроизведения корректных анимаций копья
         run = false;                                                              // не бежим
         
            // A new hurt animation starts only while layer 1 is idle; hits during a running hurt
            // animation just stop the enemy.
            if (anim.GetCurrentAnimatorStateInfo(1).nameHash == hirt1_null) 
            {                                                                    // и на анимационном слое, отвечающем за дейстаия hirts стоит анимация    "ничего",                   
               anim.SetBool("hirts", true);                                        // включаем анимацию hirts
               anim.SetFloat("hirts_col", ind);                                    // загружаем под каким углом ударить
            }
      } // if !dead
   } // end Demage

   public void AddDemageRoot(int demage)
   {
      // The check runs before the subtraction, so only a living enemy's current sound is cut off;
      // the hit sound plays in every case, and hit_sounds must not be empty.
      if (health > 0)
         audio.Stop();
      audio.PlayOneShot(hit_sounds[UnityEngine.Random.Range(0, hit_sounds.Length)]);
      health -= demage;
      if (health <= 0)
      {
         print ("AddDemage");
         headshoot = false;
         // Extra hits after death lower health further and start Dead again, which returns at once
         // because of its dead guard.
         StartCoroutine(Dead());

      }
   }

   public IEnumerator wait()
   {
      if (!wait_player)
      {
         // Float overload, so the delay is any time from 1 to 5 seconds.
         yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));  //... Случайное время                                                                
         if (!dead)                                                                      // Если не мертв
         {
            // The integer overload returns 0 to 4, which selects one of five run blend values.
            anim.SetFloat("runs", UnityEngine.Random.Range(0, 5));                // устанавливаем случайную анимацию бега из 5 возможных
            run = true;
            audio.PlayOneShot(skream_sounds[UnityEngine.Random.Range(0, skream_sounds.Length)]); // вопим
            StartCoroutine("SetDost");                                                   // запускаем корутину запоминания последней точки где игрок
            print("GOOOOOOOOOOOOOOO");
         }
      }
      else
      {
         while (true)
         {
            // The ray starts 5 units from the cached position toward the target and reaches up to
            // 1000 units; the first collider hit decides visibility.
            Physics.Raycast (trans_pos + rel_dir.normalized*5, rel_dir,out rayhit, 1000);

            if (rayhit.collider != null)
            {
               if (rayhit.collider.gameObject.tag == "Player")
               {
                  print ("I AM SEE YOU");
                  if (!dead)                                                                      // Если не мертв
                  {
                     anim.SetFloat("runs", UnityEngine.Random.Range(0, 5));                // устанавливаем случайную анимацию бега из 5 возможных
                     run = true;
                     audio.PlayOneShot(skream_sounds[UnityEngine.Random.Range(0, skream_sounds.Length)]); // вопим
                     StartCoroutine("SetDost");                                                   // запускаем корутину запоминания последней точки где игрок
                     print("GOOOOOOOOOOOOOOO");
                     // Stops this polling, so the scream and SetDost start only once.
                     StopCoroutine("wait");
                  }
               }
            }
            yield return new WaitForSeconds(1);     
         }
      }
      
   }

   /// <summary>
   /// Like AddDemageRoot, but with no hit sound; a kill through this path marks the death as a
   /// headshot.
   /// </summary>
   public void Head(int demage)
   {
      if (health > 0)
         audio.Stop();
      print ("HEADSHOOT111111111111111");
      health -= demage;
      if (health <= 0)
      {
         print ("AddDemage");
         headshoot = true;
         StartCoroutine(Dead());
      }
   }

   public IEnumerator Dead()                                                          // Смерть
   {
      print ("DEAD");
      // The guard makes every later call a no-op, because dead is set before the first yield.
      if (!dead)                                                                      // Если еще не мертв
      {
         dead = true;                                                                 //  Если , да тогда мы мертвы
         audio.Stop();
         // Removing the Animator and the agent stops them from posing and moving the bones, which
         // leaves the body to physics.
         Destroy(anim);                                                               // Отключаем аниматор

         Destroy(agent);                                                              // Отключаем навигатор

         ragdoll_forse_dir =  trans_pos - target.transform.position;                  // Вычисляем направление полета тела

         foreach (Collider elem_col in hit_colliders)                                 // Удаляем огромные колайдеры для ragdoll 
            Destroy(elem_col);   
         //#####################################################

         if (headshoot)                                                               // Звук смерти
         {
            audio.PlayOneShot(headshoot_sounds[UnityEngine.Random.Range(0, headshoot_sounds.Length)]);
            gamemanager.SendMessage("IamHereHeadshoot"    ,   trans_pos,         SendMessageOptions.DontRequireReceiver);
         }
         else
         {
            gamemanager.SendMessage("IamHere"   ,   trans_pos,         SendMessageOptions.DontRequireReceiver);
            audio.PlayOneShot(die_sounds[UnityEngine.Random.Range(0, die_sounds.Length)]);
         }

         // Each ragdoll rigidbody becomes physical, and its collider stops being a trigger.
         foreach (Rigidbody elem in ragdoll_colliders)
         {
            elem.isKinematic  = false;                                                // Включаем физику ragdoll
            elem.collider.isTrigger = false;                                          // Выключаем разного рода флаги и прочую фигню
            // Target collisions are ignored only when the target is the chased one, not a throw
            // point; the target must have a collider.
            if (only_trow == false)
               Physics.IgnoreCollision (elem.collider, target.collider);              // Включаем игнорирование столкновений с целью
         }

         // Index-to-element table: 0→9, 1→6, 2→3, 3→1, 4→6, 5→8, 6→8; the impulse is weapon_force
         // along the away direction, e.g. 10 units of impulse by default.
         if   (index_anim == 0)                                                       // Тут стуалка какое тело направить в каком направлении
         { 
            ragdoll_colliders[9].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
         }
         if   (index_anim == 1)
         { 
            ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
         }
         if   (index_anim == 2)                                                       
         { 
            ragdoll_colliders[3].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
         }
         if   (index_anim == 3)                                                       
         { 
            ragdoll_colliders[1].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
         }
         if   (index_anim == 4)                                                       
         { 
            ragdoll_colliders[6].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
         }
         if   (index_anim == 5)
         { 
            ragdoll_colliders[8].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);
         }
         if   (index_anim == 6)
         { 
            ragdoll_colliders[8].AddForce(ragdoll_forse_dir.normalized * weapon_force, ForceMode.Impulse);                                                                                                                           
         }
         // After 5 seconds every ragdoll collider is removed, and one second later the whole
         // object is destroyed, six seconds after death in total.
         yield return new WaitForSeconds(5);
         foreach (Rigidbody elem in ragdoll_colliders)
         {
            Destroy(elem.collider);  
         }
        yield return new WaitForSeconds(1);

        Destroy(gameObject);
      }
    
   } // Конец смерти


   public void Main (){}
} // конец всего
