using UnityEngine;
using System.Collections.Generic;

public class work : MonoBehaviour
{
    [System.Serializable]
    public class Option
    {
        public Sprite img;
        // Name of the method interfac invokes on this work.
        public string invo;
    }

    [SerializeField]
    public List<Option> op = new List<Option>();
    public int doo;

    public void setdo(int i)
    {
        doo = i;
    }
}
