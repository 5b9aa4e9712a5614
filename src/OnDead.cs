/*
 * Set_dead adds a Rigidbody and a BoxCollider, so the object comes under physics.
 */
using UnityEngine;
public class OnDead : MonoBehaviour 
{
	public void Set_dead ()
	{
		this.gameObject.AddComponent < Rigidbody >();
		this.gameObject.AddComponent < BoxCollider >();
	}
	void Start()
	{
	}
 	void Update()
	{
 	}
}
