using UnityEngine;

public class FakeLife : MonoBehaviour
{
    public int life;
    public Use u;
    // Use this for initialization
    void Start()
    {
        
    }
    /// <summary>
    /// Each hit costs one life and notifies u. Every hit at zero or below calls finish again.
    /// </summary>
    public void hit()
    {
        life--;
        if (u != null) u.after_hit();
        if (life <= 0) easy.me.finish("FakeLife ");
    }
    // Update is called once per frame
    void Update()
    {

    }

   
}
