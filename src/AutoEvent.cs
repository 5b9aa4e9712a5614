/*
 * Fires configured events over and over at random intervals. Start launches one coroutine per
 * option. Each waits its initial delay once, then a random time between auto.x and auto.y. It then
 * invokes the event, restarts itself, and may spawn a random obj entry at a random object tagged
 * with the option's Tagg name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class AutoEvent : MonoBehaviour
{
	[SerializeField]
	public List<Option> op;
	[System.Serializable]
	public class Option
	{
		public float wait;
		public Vector2 auto = new Vector2(1,1);
 
		public Tagg tt;
		public GameObject[] obj;
		public UnityEngine.Events.UnityEvent eve; 
 	}
	
  	void Start () 
	{   
		for(int i=0 ;i< op.Count; i++ )
		{
    	StartCoroutine ("routine",i);
		}
 	}

	public IEnumerator routine (int index)
	{ 	
		yield return new WaitForSeconds (op[index].wait);
		// Zeroing wait makes the initial delay apply only to the first cycle.
		op[index].wait =0;
		var tt = Random.Range (op[index].auto.x,op[index].auto.y);
		yield return new WaitForSeconds(tt);
		op[index].eve.Invoke();
		StartCoroutine ("routine", index);
		if(op[index].obj !=null && op[index].obj.Length > 0 )
		{
			string ss=	System.Enum.GetName(typeof(Tagg), op[index].tt );
			if(GameObject.FindGameObjectsWithTag ( ss ).Length > 0 )
			{
				var oo = GameObject.FindGameObjectsWithTag(ss); 
				easy.me.Create_new(op[index].obj [Random.Range (0,op[index].obj.Length)],oo [ Random.Range (0,oo.Length)].transform.position); 
			}   
		
		}
	}
	
	void Update () 
	{   
		// Once easy.me.isfinish is set, every option loop stops.
		if (easy.me.isfinish) 
		{
    	StopAllCoroutines();
		}
	}
}
