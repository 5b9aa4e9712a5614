using UnityEngine;

public class FastMask : MonoBehaviour
{
    public int iam;
    /// <summary>
    /// Only super_obj[iam] stays active. iam must be a valid index.
    /// </summary>
    public void OnEnable()
    {
        for (int i = 0; i < easy.me.super_obj.Length; i++)
        {
            easy.me.super_obj[i].SetActive(false);
        }
        easy.me.super_obj[iam].SetActive(true);
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
