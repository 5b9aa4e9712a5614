/*
 * A singleton that shows and hides groups of objects by index into masque. Start flattens every
 * group into all, so mask_all can hide them together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class LinkUi : MonoBehaviour 
{
	public List <string> help;
	public List <control> masque;
	public List  <GameObject> all;

	/// <summary>
	/// Set in Awake, so other scripts can use it from their Start onward; a later instance replaces
	/// it.
	/// </summary>
	public static LinkUi me { get; private set; }
	void Awake () 
	{
		me = this;
	}
	void Start () 
	{
		all.Clear ();
		for(int i=0;i<masque.Count;i++ ) 
		{
			all.AddRange(masque [i].list) ;
		}
	}
	
	public void mask_all () 
	{
		foreach(GameObject aa in all) 
		{
			aa.SetActive (false);
		}
	} 
	public void mask_inverse (int t) 
	{
		foreach(GameObject aa in masque [t].list) 
		{
			aa.SetActive (!aa.activeSelf );
		}
	}
	
	public void mask_hide (int t) 
	{
		foreach(GameObject aa in masque [t].list) 
		{
			aa.SetActive (false);
		}
	} 
		
	public void mask_active (int t) 
	{
		foreach(GameObject aa in masque [t].list) 
		{
			aa.SetActive (true);
		}
	}
		
	void Update () 
	{
	}
	[System.Serializable]
	public class control
	{
		public List  <GameObject> list;
	}
}
