using UnityEngine;

/// <summary>
/// While enabled, the boss faces easy.me.iam, walks toward it ("magnitude") and attacks ("atk")
/// within dist.
/// </summary>
public class MecaBot : MonoBehaviour
{
    public float dist = 2;
    Animator meca;

    void Start()
    {
        meca = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        if (easy.me.iam == null) return;
        Vector3 pos = easy.me.iam.transform.position;
        pos.y = transform.position.y;
        transform.LookAt(pos);
        bool near = Vector3.Distance(transform.position, pos) < dist;
        meca.SetFloat("magnitude", near ? 0 : 1);
        meca.SetBool("atk", near);
    }
}
