/*
 * Each frame, eases value toward 1 while the layer 0 state is named atk, and toward 0 otherwise.
 * It moves at 3 units per second, so a full swing takes about a third of a second.
 */
using DG.Tweening;
using UnityEngine;

public class mecaenable : MonoBehaviour {
    public MonoBehaviour mono;
    public Animator meca;
    public string str;
    public float value = 0f;

    void Start () {
        // Update needs an Animator on this same object.
        meca = gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        int state = meca.GetCurrentAnimatorStateInfo(0).shortNameHash;

        if (state == Animator.StringToHash("atk"))
        {
            value = Mathf.MoveTowards(value, 1f, Time.deltaTime*3f);
        }
        else
        {
            value = Mathf.MoveTowards(value, 0f, Time.deltaTime*3f);
        }
    }
}
