using UnityEngine;

public class sport : MonoBehaviour
{
    public Ballon ballon;
    public Basic_anim controler;
    public Basic_anim pp;
    public static sport me { get; private set; }

    void Awake()
    {
        me = this;
    }

    /// <summary>
    /// The ball went through the "but" trigger named n.
    /// </summary>
    public void but(string n)
    {
        Debug.Log("but " + n);
        easy.me.info = n;
        easy.me.score += 1000;
        ballon.Reset();
    }

    /// <summary>
    /// The ball went out: nobody carries it and it goes back to its start.
    /// </summary>
    public void resest()
    {
        Debug.Log("resest");
        ballon.follow = null;
        controler = null;
        ballon.restart();
    }
}
