/*
 * Spawns kolvo copies of object at random points within radius on the horizontal plane, one every
 * 0.05 seconds. Each copy is randomly turned, stretched and parented here.
 */
using UnityEngine;
using System.Collections;

public class random_instantiater : MonoBehaviour {
	public GameObject @object;
	public int radius;
	public int kolvo;
	public string prafab_name;
	private GameObject temp;
	private float ind;
	public void Awake () {
	StartCoroutine("Inst");
	}

	public IEnumerator Inst(){
		for(int i=0; i< kolvo; i++){
			Vector2 vec = Random.insideUnitCircle*radius;
			temp = Instantiate(@object,transform.position+new Vector3(vec.x,0,vec.y),Quaternion.Euler(0,Random.Range(0,360),0)) as GameObject;
			ind = Random.Range(0.1f,0.5f);
			// Each copy grows by ind in Y scale and sinks by ind, for example 0.3 for both.
			temp.transform.localScale = temp.transform.localScale+new Vector3(0,ind,0);
			temp.transform.position = temp.transform.position-new Vector3(0,ind,0);
			temp.transform.parent = transform;
			yield return new WaitForSeconds(0.05f);
		}
	}
	public void Update () {
	
	}
}
