using UnityEngine;
[ExecuteInEditMode]
public class MagicFix : MonoBehaviour 
{
	public LayerMask canBuildLayers;
	public float off=1.5f;
	public bool sunk;
	/// <summary>
	/// Runs in edit mode too, so enabling it in the editor tilts the object to the ground normal
	/// below and sinks it by off along the new up, once: sunk stays set for later enables.
	/// </summary>
	public void OnEnable () 
	{
		RaycastHit hit;
		if (!sunk && Physics.Raycast(transform.position, Vector3.down, out hit , Mathf.Infinity ,canBuildLayers)) 
		{
			transform.rotation = Quaternion.FromToRotation(Vector3.up , hit.normal);
			transform.position -= transform.up * off;
			sunk = true;
		}

	}
	void Start () 
	{
	}
}
