using UnityEngine;

public class Fast_Unparent : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
        // Detaches at start. The world position is kept, but the object no longer follows its
        // former parent.
        transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
