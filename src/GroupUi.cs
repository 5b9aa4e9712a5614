using UnityEngine;

public class GroupUi : MonoBehaviour
{
    public GameObject[] stars;

    /// <summary>
    /// Lights star i, counted from 1.
    /// </summary>
    public void change(int i)
    {
        stars[i - 1].SetActive(true);
    }
}
