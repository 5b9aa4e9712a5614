using UnityEngine;
using UnityEngine.UI;

public class console : MonoBehaviour {
	public Text tt;
	public Basic_anim basic;
	
	// Update is called once per frame
	void Update ()
	{
		if (basic != null) {
			
			
			// can_move is a value concatenated with the target name, and Target must not be null
			// while basic is set.
			tt.text = basic.can_move + basic.Target.name;
			
		}
	}
}
