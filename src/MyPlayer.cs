/*
 * Handles the player's contacts. Touching a GameController starts combat: it enables that object's
 * MecaBot and registers it on easy.me. Loot and Special objects open LinkUi groups. Each frame it
 * shows group 2 when the game finishes or the boss is gone. On CallMount it moves easy.me.car to
 * the player if the car is over 15 units away.
 */
using UnityEngine;
public class MyPlayer : MonoBehaviour
{
	public GameObject boss;
	public bool incombat;
	void Start () 
	{
	}
	
	void Update () 
	{
		if (easy.me.isfinish) 
		{
			LinkUi.me.mask_active (2);
		}
		if (incombat && boss == null) 
		{
			incombat = false;
			LinkUi.me.mask_active (2);
			Debug.Log ("GoOutCombat");
		}
		if (ETCInput.GetButtonDown ("CallMount")&& Vector3.Distance(transform.position,easy.me.car.transform.position) >15  ) 
		{	
		easy.me.car.transform.position = transform.position ;
			Sonman.me.boost.Play ();
		}
	}
 	public void OnTriggerEnter (Collider other)
	{
	}
  	public void OnTriggerExit (Collider other)
	{
	}
 
	public void OnCollisionEnter (Collision other)
	{
		Debug.Log ("OnCollisionEnter");
		if (other.gameObject.tag == "GameController") 
		{	
			LinkUi.me.mask_active(0);
			incombat = true;
			boss = other.gameObject;
		    boss.GetComponentInChildren<MecaBot> (true).enabled =true;
			easy.me.scriptboss = boss.GetComponent<info>();
			easy.me.boss = boss;
			easy.me.info = "FIGHT";
			var pos = boss.transform.position;
			pos.y = transform.position.y ;
			// Pushes the player 1.5 units along the boss's forward, then turns to face the boss at
			// the player's own height.
			transform.position += boss.transform.forward * 1.5f;
			transform.LookAt (pos);
		} 
		if (other.gameObject.tag == "Loot") 
		{
			// Retagging makes each loot item trigger only once.
			other.gameObject.tag = "Untagged";
			LinkUi.me.mask_active(3);
		}
		if (other.gameObject.tag == "Special") 
		{
			easy.me.car.transform.position = transform.position + transform.forward*-2 ;
			Sonman.me.boost.Play ();
			LinkUi.me.mask_active(4);
		}
  	}
 	public void OnCollisionExit (Collision other)
	{
 	}
}
