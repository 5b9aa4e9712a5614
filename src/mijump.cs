/*
 * Jumps this object once to move_to along a single arc of height hauteur over durer seconds, then
 * destroys it.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class mijump : MonoBehaviour {

    public Vector3 move_to = Vector3.zero;
    public float durer = 0;
    public float hauteur = 5;

    IEnumerator Start () {

        DOTween.Init();

        Sequence my = DOTween.Sequence();
        // DOJump moves to a world-space position with one jump and no snapping.
        my.Append(transform.DOJump(move_to, hauteur, 1, durer, false));
        my.SetLoops(0);
        my.Play();

        // Waiting the tween's duration lets the jump finish before the object is destroyed.
        yield return new WaitForSeconds(durer);

        Destroy(gameObject);
    }
    

    void Update () {
	}
}
