/*
 * Can deactivate its own object after a delay, and each frame shows obj only while Menu.me reports
 * igot and not isloading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


 
public class AutoHide : MonoBehaviour 
{
	public GameObject obj;
	public bool active;
	public bool ifigot;
	public bool ifloading;
 	public float after = -1;
 	
 	void Start () 
	{
 		// -1 means no timed hide.
 		if(after != -1) 
		{
		Invoke ("hide",after);
		}
	}
	public void hide () 
	{
	gameObject.SetActive (false);
	}
 	void Update () 
	{
		if(Menu.me != null  ) 
		{
  		if(Menu.me.igot) 
		{
		active =true;
		}
		else
		{
		active = false; 
		}
		
		if(Menu.me.isloading) 
		{
		active =false; 
		}
		obj.SetActive(active); 
		}
	}
}
