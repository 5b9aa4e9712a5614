using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the look of Root: removes its "mask" child, or tints its renderers by the slider.
/// </summary>
public class ChangeLook : MonoBehaviour
{
    public Slider slide;
    public GameObject Root;
    public GameObject mask;
    public Color color = Color.red;
    public static ChangeLook me { get; private set; }

    void Awake()
    {
        me = this;
    }

    public void check()
    {
        Transform m = Root.transform.Find("mask");
        mask = m != null ? m.gameObject : null;
        Debug.Log("ChangeLook check " + Root.name);
    }

    public void destroy_mask()
    {
        if (mask != null) Destroy(mask);
    }

    public void change_mat()
    {
        foreach (Renderer r in Root.GetComponentsInChildren<Renderer>())
        {
            r.material.color = Color.Lerp(Color.white, color, slide.value);
        }
    }
}
