using UnityEngine;

/// <summary>
/// Runs in the editor as well. ready keeps it from snapping more than once, and saves it with the
/// object.
/// </summary>
[ExecuteInEditMode]
public class hitdown : MonoBehaviour {
	public bool ready;
	// Use this for initialization
	void Start () {
		if (!ready) {
			ready = true;
			RaycastHit hit ;
			// Snaps to the first hit within 5000 units straight down. Nothing moves on a miss.
			if (Physics.Raycast (transform.position, Vector3.down, out hit,5000)) {
				transform.position = hit.point;
			}


		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
