using DG.Tweening;
using UnityEngine;

public class materialemision : MonoBehaviour
{
    public Material mat;
    // Use this for initialization
    void Start()
    {
        this.mat = gameObject.GetComponent<MeshRenderer>().material;
    }


    // Update is called once per frame
    void Update()
    {
        float emission = Mathf.PingPong(Time.time, 1.0f);
        Color baseColor = Color.yellow;

        // The emission pulses between black and yellow once every 2 s. The material instance comes
        // from .material, so other objects sharing it are not affected.
        Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);

        this.mat.SetColor("_EmissionColor", finalColor);
    }
}
