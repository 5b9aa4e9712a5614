using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game state of the level: score, the player and the boss, the end of the round and the events
/// the buttons raise.
/// </summary>
public class easy : MonoBehaviour
{
    /// <summary>
    /// Input and score of one player; Fish and deplace index it by owner or iam.
    /// </summary>
    [System.Serializable]
    public class Inpot
    {
        public float h;
        public float v;
        public bool play;
        public GameObject menu;
        public int score;
    }

    public static event System.Action<int> onatk, ondef, onboost, onbot;

    public static easy me { get; private set; }

    public int score;
    public int combo;
    public int score_distance;
    public float dmg;
    public GameObject iam;
    public GameObject car;
    public GameObject player;
    public GameObject boss;
    public info scriptplayer;
    public info scriptboss;
    public string info;
    public bool isfinish;
    public bool youwin;
    public bool is_on;
    public float invoke_finish;
    public GameObject[] bot;
    public GameObject[] super_obj;
    public List<Inpot> inpot = new List<Inpot>();
    public Transform hit_pos;
    public Vector3 Drag_vector;
    // The end-of-round screen, kept inactive; each finish shows a copy of it, since Ending.Retry
    // destroys the one shown.
    public Ending ending;
    public ParticleSystem particule;
    Vector3 last_mouse;

    void Awake()
    {
        me = this;
    }

    void Start()
    {
        if (invoke_finish != 0) Invoke("ffinish", invoke_finish);
    }

    void Update()
    {
        // The pointer's move this frame while the button is held, zero otherwise.
        Vector3 m = Input.mousePosition;
        if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
        {
            Drag_vector = m - last_mouse;
        }
        else
        {
            Drag_vector = Vector3.zero;
        }
        last_mouse = m;
    }

    public void ffinish()
    {
        finish("Time " + invoke_finish);
    }

    /// <summary>
    /// Ends the round once and shows the end-of-round screen.
    /// </summary>
    public void finish(string why)
    {
        if (isfinish) return;
        isfinish = true;
        Debug.Log("finish " + why);
        Ending e = Instantiate(ending);
        e.gameObject.SetActive(true);
    }

    public GameObject proche(List<GameObject> all, Vector3 pos)
    {
        GameObject best = null;
        float closest = Mathf.Infinity;
        foreach (GameObject g in all)
        {
            float d = Vector3.Distance(g.transform.position, pos);
            if (d < closest)
            {
                closest = d;
                best = g;
            }
        }
        return best;
    }

    public void Create_new(GameObject o, Vector3 pos)
    {
        Instantiate(o, pos, Quaternion.identity);
    }

    public void Draw_Particule(Transform t)
    {
        particule.transform.position = t.position;
        particule.Emit(10);
    }

    public void Calcul_dmg(float d)
    {
        dmg += d;
    }

    /// <summary>
    /// A bot that is not a boss died.
    /// </summary>
    public void bot_dead()
    {
        score += 100;
    }

    /// <summary>
    /// The inventory was left for the menu, so the round stops here.
    /// </summary>
    public void invo_quit()
    {
        Debug.Log("invo_quit");
        isfinish = true;
        CancelInvoke();
    }

    IEnumerator doatk(int t)
    {
        if (onatk != null) onatk(t);
        yield return null;
    }

    IEnumerator dodef(int t)
    {
        if (ondef != null) ondef(t);
        yield return null;
    }

    IEnumerator doboost(int t)
    {
        if (onboost != null) onboost(t);
        yield return null;
    }

    IEnumerator dobot(int t)
    {
        if (onbot != null) onbot(t);
        yield return null;
    }
}
