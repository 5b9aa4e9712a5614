using UnityEngine;


public class particuleScale : MonoBehaviour {

    void Awake()
    {
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        // Start size scales by lvl + 1, so lvl 2 triples it. A Growup must exist in the scene at
        // Awake.
        float lvl = FindObjectOfType<Growup>().lvl;
        foreach (ParticleSystem ps in particles)
        {
            ps.startSize *= lvl+1;

        }
    }
	// Use this for initialization
	void Start () {	
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
