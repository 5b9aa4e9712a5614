using UnityEngine;


public class particuleScale : MonoBehaviour {

    void Awake()
    {
        ParticleSystem[] mat = gameObject.GetComponentsInChildren<ParticleSystem>();
        // Start size scales by lvl + 1, so lvl 2 triples it. A Growup must exist in the scene at
        // Awake.
        float ok = FindObjectOfType<Growup>().lvl;
        foreach (ParticleSystem go in mat)
        {
            go.startSize *= ok+1;

        }
    }
	// Use this for initialization
	void Start () {	
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
