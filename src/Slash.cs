using UnityEngine;

/// <summary>
/// No logic; Start and Update are empty.
/// </summary>
public class Slash : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
