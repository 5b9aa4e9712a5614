using UnityEngine;
using UnityEngine.UI;

public class MecaSpeed : MonoBehaviour {
  public Animator anime;
  public string go;
  public AudioSource son;
  // Use this for initialization
  void Start () {

	}

	// Update is called once per frame
	void Update () {
    if(ETCInput.GetButtonDown("ball"))
    {
      // The state is looked up as "Base Layer." + go, so go must name a base-layer state. It plays
      // on each press of the ETC button "ball".
      anime.Play("Base Layer."+go);
      if(son!=null)
      {son.Play();}
    }
	}
}
