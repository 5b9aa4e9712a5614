/*
 * Each checkpoint hides when a Player enters; once none tagged Fast stay active, easy.me.finish is
 * called.
 */
using UnityEngine;
 
public class EndCheck : MonoBehaviour 
{
	void Start()
	{
		transform.tag = "Fast";
	}
	void Update()
	{
	}
	
 	void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.tag == "Player") 
		{
			gameObject.SetActive(false); 
			if (GameObject.FindGameObjectsWithTag("Fast").Length <=0)
				easy.me.finish ("ALLCHECK");

		}
	}
}
