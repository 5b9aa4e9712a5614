using UnityEngine;

public class Sonman : MonoBehaviour
{
    public AudioSource boost;
    public AudioSource source;
    // One clip per Sonnore value and per sonone value, in the enum's order.
    public AudioClip[] sonnore;
    public AudioClip[] one;
    public static Sonman me { get; private set; }

    void Awake()
    {
        me = this;
    }

    public void play_sound(Sonnore s, Vector3 pos)
    {
        AudioSource.PlayClipAtPoint(sonnore[(int)s], pos);
    }

    public void sound_click()
    {
        oneshot(sonone.click);
    }

    public void oneshot(sonone s)
    {
        source.PlayOneShot(one[(int)s]);
    }
}
