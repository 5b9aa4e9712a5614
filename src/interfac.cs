/*
 * Keeps the on-screen action buttons in step with the selected object. Update watches easy.me.iam
 * and, when it changes, stores it in old_target and calls Change_target. Change_target reads that
 * target's work component and rewires each button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class interfac : MonoBehaviour {

    [System.Serializable]
    public class Option
    {
        public Button bb;
        public Image img;
        public Text txt_money;
    }

    [SerializeField]
    public List<Option> op;
    public work wow;
    public GameObject old_target;

    void Start()
    {
    
    }

    /// <summary>
    /// Rebinds each UI button to the matching work option of the selected unit. Buttons without a
    /// matching option lose their listeners.
    /// </summary>
    public void Change_target()
    {
        Debug.Log("change_interface");
        for (int i = 0; i < op.Count; i++)
        {
            // Change_target reads from old_target, so Update must set old_target before calling
            // it.
            wow = old_target.GetComponentInChildren<work>();
            if (wow.op.Count > i)
            {
                // Copying i gives each lambda its own index. Capturing i directly would make every
                // button see the final loop value.
                int t = i;
                Debug.Log(t + " do " + wow.op[t].invo.ToString());
                op[t].img.sprite = wow.op[t].img;
                op[t].bb.onClick.RemoveAllListeners();
                op[t].bb.onClick.AddListener(() => { Debug.Log(t); });
                op[t].bb.onClick.AddListener(() => { wow.setdo(t); });
                // Calls a work method by name, with zero delay.
                op[t].bb.onClick.AddListener(() => { wow.Invoke(wow.op[t].invo.ToString(), 0); });
            }
            else op[i].bb.onClick.RemoveAllListeners();
        }
    }

    void Update()
    {
        if (easy.me.iam != null)
        {
            if (easy.me.iam != old_target)
            {
                old_target = easy.me.iam;
                Change_target();
            }
        }
        else
        {
            // Clearing old_target makes a later reselection of the same object rebuild the
            // buttons.
            old_target = null;
        }
    }
}
