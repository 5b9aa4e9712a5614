/*
 * Builds car instances by pairing a template car with body models. create clones both and parents
 * the body under the car's "body" child with the vv, vr and vs offsets. It then takes the four
 * body parts nearest the four suspension points and moves them onto the tire objects. one builds
 * from body, all from each entry of bodys. The roue_* fields and gg hold the results of the latest
 * create call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class Applycar: MonoBehaviour 
{
	public GameObject car;
	public GameObject body;
	public GameObject [] bodys;
	public GameObject roue_Bd;
	public GameObject roue_Bg;
	public GameObject roue_Ad;
	public GameObject roue_Ag;
	public Vector3 vv;
	public Vector3 vr;
	public Vector3 vs;
	public string sroue_Bd;
	public string sroue_Bg;
	public string sroue_Ad;
	public string sroue_Ag;
	public Vector3 vA;
	public Vector3 vB;
	public Vector3 vC;
	public Vector3 vD;
	public bool translate_roue;
	public List <GameObject> gg;
	public void one () 
	{
		create (body); 
	}
	public void all () 
	{ 
		foreach(var o in bodys) 
		{	
			create (o); 
		}

	}
	
	public void create (GameObject o) 
	{ 
		var c = Instantiate (car); 
		var b = Instantiate (o); 
		var body = c.transform.Find ("body").gameObject; 
		c.name = o.name;
		roue_Bd = c.transform.Find( "suspensionFL/wheel/rim/tire").gameObject;
		roue_Bg = c.transform.Find( "suspensionRR/wheel/rim/tire").gameObject;
		roue_Ad = c.transform.Find( "suspensionFR/wheel/rim/tire").gameObject; 
		roue_Ag = c.transform.Find( "suspensionRL/wheel/rim/tire").gameObject;
		b.transform.parent = body.transform; 
		b.transform.localPosition = vv;  
		b.transform.localEulerAngles = vr; 
		b.transform.localScale = vs; 
		
		var fl = c.transform.Find( "suspensionFL").gameObject;
		var rr = c.transform.Find( "suspensionRR").gameObject;
		var fr = c.transform.Find( "suspensionFR").gameObject;
		var rl = c.transform.Find( "suspensionRL").gameObject;
		// GetComponentsInChildren includes b's own transform, so the loop drops b and gg holds
		// only its descendants.
		List<Transform> allobj = b.GetComponentsInChildren<Transform> ().ToList (); 
		gg = new List<GameObject> ();
		foreach (var a in allobj) 
		{ 
			if (a.gameObject != b) 
			{gg.Add (a.gameObject); }
		}

		// Each match is removed before the next search, so one part cannot be claimed by two
		// suspensions; the last one needs no removal.
		var f =proche (gg, fl.transform.localPosition); 
		gg.Remove (f);
		var r =proche (gg, rr.transform.localPosition); 
		gg.Remove (r);
		var fr_ =proche (gg, fr.transform.localPosition); 
		gg.Remove (fr_);
		var rl_ =proche (gg, rl.transform.localPosition); 
		
		Debug.Log (""+o.name);
		// When set, each suspension moves to its matched part's world position, so the wheels
		// follow the body model's layout instead of the template's.
		if (translate_roue) 
		{
		fl.transform.position = f.transform.position;
		rr.transform.position = r.transform.position;
		fr.transform.position = fr_.transform.position;
		rl.transform.position = rl_.transform.position;
		}
		// The reparented parts are zeroed onto their tire's origin and given the per-corner
		// rotations vA to vD.
		f.transform.parent = roue_Bd.transform;
		r.transform.parent = roue_Bg.transform; 
		fr_.transform.parent = roue_Ad.transform; 
		rl_.transform.parent = roue_Ag.transform; 
		f.transform.localPosition=Vector3.zero;
		r.transform.localPosition=Vector3.zero;
		fr_.transform.localPosition=Vector3.zero;
		rl_.transform.localPosition=Vector3.zero;
		f.transform.localEulerAngles=vA;
		r.transform.localEulerAngles=vB;
		fr_.transform.localEulerAngles=vC;
		rl_.transform.localEulerAngles=vD;
	} 
	/// <summary>
	/// Returns the child whose local position is nearest pos; nothing at 1000 units or more is
	/// accepted, giving null.
	/// </summary>
	public GameObject proche(List <GameObject> children, Vector3 pos) 
	{ 
		GameObject	bestTarget = null; 
		float  closestDistance = 1000; 
		foreach (GameObject potentialTarget in children) 
		{
			var distanceToTarget = Vector3.Distance(potentialTarget.transform.localPosition,pos); 
			// Strict less-than keeps the first of equally near children.
			if(distanceToTarget  < closestDistance) 
			{                    
				closestDistance = distanceToTarget; 
				bestTarget = potentialTarget;                
			}       
		}    
		return bestTarget; 
	} 
}
