using UnityEngine;

public class End : MonoBehaviour {

	// Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update() { }
    /// <summary>
    /// Logs on every physics step while a collider stays inside this trigger.
    /// </summary>
    void OnTriggerStay(Collider Other)
    {
        Debug.Log(" i'am on");
    }
}
