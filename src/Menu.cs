using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu. bouton reaches the receivers below by their Do names, with the button's name as the
/// argument.
/// </summary>
public class Menu : MonoBehaviour
{
    [SerializeField]
    public enum Boost_type
    {
        pow,
    }
    [SerializeField]
    public enum Money_type
    {
        money,
        gemme,
        wood,
    }

    // igot: the current character is bought. isloading: a level is loading.
    public bool igot;
    public bool isloading;
    public static Menu me { get; private set; }

    void Awake()
    {
        me = this;
    }

    void Update()
    {
        igot = GameManager.me.perso[GameManager.me.inperso].cost == 0;
    }

    /// <summary>
    /// Loads the scene named like the button.
    /// </summary>
    public void Golevel(string level)
    {
        Debug.Log("Golevel " + level);
        isloading = true;
        SceneManager.LoadScene(level);
    }

    public void GolevelNumber(int i)
    {
        StartCoroutine("GoToThisLevel", i);
    }

    /// <summary>
    /// Saves with level i as the current one, then loads its LevelTable scene.
    /// </summary>
    IEnumerator GoToThisLevel(int i)
    {
        Debug.Log("GoToThisLevel " + i);
        isloading = true;
        GameManager.me.inlevel = i;
        yield return GameManager.me.StartCoroutine("saveProgress");
        SceneManager.LoadScene(GameManager.me.LevelTable[i % GameManager.me.LevelTable.Length]);
    }

    public void Gauche()
    {
        GameManager.me.inperso = (GameManager.me.inperso + GameManager.me.perso.Count - 1) % GameManager.me.perso.Count;
    }

    public void Droite()
    {
        GameManager.me.inperso = (GameManager.me.inperso + 1) % GameManager.me.perso.Count;
    }

    /// <summary>
    /// Buys the current character when it has a cost and the money covers it.
    /// </summary>
    public void Buy()
    {
        GameManager.stuff p = GameManager.me.perso[GameManager.me.inperso];
        if (p.cost > 0 && GameManager.me.money >= p.cost)
        {
            Debug.Log("Buy " + p.name);
            GameManager.me.money -= p.cost;
            p.cost = 0;
            GameManager.me.StartCoroutine("saveProgress");
        }
    }

    public void Boost(Boost_type b)
    {
        Debug.Log("Boost " + b);
        GameManager.me.pow++;
        GameManager.me.StartCoroutine("saveProgress");
    }
}
