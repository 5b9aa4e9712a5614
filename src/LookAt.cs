/*
 * Each frame turns to face easy.me.iam at its own height, so it only turns horizontally.
 */
using UnityEngine;
public class LookAt : MonoBehaviour
{
	void Start () 
	{
	}
	
	void Update () 
	{
		if(easy.me.iam != null  )
		{
			var pos = easy.me.iam.transform.position;
			pos.y = transform.position.y ;
			transform.LookAt (pos);
		}
	}
}
