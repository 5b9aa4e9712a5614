using UnityEngine;
using System.Collections;

public class Fast_Take_Dmg : MonoBehaviour {
    public GameObject obj;
    public float destoyafter;
    public bool dead;
    public float Life=100;
    /// <summary>
    /// At zero life, obj is spawned for 5 s and this object is removed after destoyafter seconds;
    /// dead makes that happen once.
    /// </summary>
    public void takethis(float dd)
    {
        Life -= dd;

        if (Life <= 0 && !dead)
        {
            dead = true;
            GameObject ob = (GameObject)UnityEngine.Object.Instantiate(obj, transform.position, Quaternion.identity);
            Destroy(ob, 5);
            Destroy(gameObject, destoyafter);
        }
    }
	// Use this for initialization
	IEnumerator Start ()
    {
        yield return new WaitForSeconds(1);
        // Gravity starts after one second, so the object holds its placed position first. A
        // Rigidbody is required.
        gameObject.GetComponent<Rigidbody>().useGravity = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
