using UnityEngine;

/// <summary>
/// Sets the animator float "magnitude" to the speed of this object.
/// </summary>
public class MecaMagnitude : MonoBehaviour
{
    Animator meca;
    Vector3 last;

    void Start()
    {
        meca = GetComponentInChildren<Animator>();
        last = transform.position;
    }

    void Update()
    {
        meca.SetFloat("magnitude", (transform.position - last).magnitude / Time.deltaTime);
        last = transform.position;
    }
}
