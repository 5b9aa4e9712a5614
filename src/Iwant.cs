/*
 * On Start rolls need in 0 to 4 and the four stats in 0 to 49; integer Random.Range excludes the
 * maximum.
 */
using UnityEngine;
public class Iwant : MonoBehaviour 
{
	public int need;
	public int atk;
	public int def;
	public int speed;
	public int nitro;
	public string str;
 
	void Start () 
	{
    	need = Random.Range (0, 5); 
		atk = Random.Range (0,50);
		def = Random.Range (0,50);
		speed = Random.Range (0,50);
		nitro = Random.Range (0,50);
	
	}
		
	void Update () 
	{
	}
}
