/*
 * Replaces one material slot on this renderer at Start, picking either by level or at random.
 */
using UnityEngine;

public class matbylvl : MonoBehaviour {

    public Material[] mat;
    public bool bylvl;
    public int plus;
    public int onmat = 0;

    void Start()
    {
    
        // Renderer.materials returns a copy, so the edited array must be assigned back to take
        // effect.
        Material[] mm = gameObject.GetComponent<Renderer>().materials;
        
        if (bylvl)
        {
            // Example: inlevel 3, plus 1 and 4 materials gives index 0.
            mm[onmat] = mat[(GameManager.me.inlevel+plus) % mat.Length];
        }
        else
        {
            mm[onmat] = mat[Random.Range(0, mat.Length)];
        }
        gameObject.GetComponent<Renderer>().materials = mm;
    }

    /// <summary>
    /// Shuffles in place by swapping each element with a random one at or below it.
    /// </summary>
    public static void ShuffleArray<T>(T[] arr)
    {
        for (int i = arr.Length - 1; i > 0; i--)
        {
            int r = Random.Range(0,i + 1);
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
