/*
 * Drives a ball between goals b1 and b2. It tracks the bearing to each goal and scales its
 * velocity by a decaying boost. Entering a goal's hierarchy scores and refreshes the texts. Player
 * hits bend it toward the opposing goal, and it records which Basic_anim holds it for sport.me.
 */
using UnityEngine;
using UnityEngine.UI;
public class Ballon : MonoBehaviour 
{    
	 public GameObject follow;
  	public Vector3 off;
	public Vector3 velo;
	public Rigidbody rig; 
 	public Text T1;
	public Text T2;    
	public int Last_hit;
    public GameObject Image_But;
 	public AudioSource Son_Hit;
  	public AudioSource Son_Goal ;
 	public GameObject bot;
 	private Vector3 start_pos;
	public float boost;
	public float start_boost;

	public float angle1;
	public float angle2;
 	public ParticleSystem partile;
 	public Collider b1;
	public Collider b2;
 	public int scor1=0;
	public int scor2=0;
	void Awake () 
	{ 
  	rig = gameObject.GetComponent<Rigidbody>(); 

	}

    void Start()
    {
        start_pos=transform.position;
 	}

	public void Shoot()
	{
		follow=null;
	}

	public void Pass()
	{
	}

   	void Update () 
	{
		var rr= transform.InverseTransformPoint (b1.transform.position);
   		// Atan2 of local x and z gives the bearing from the ball's forward, e.g. 0 straight ahead,
   		// 90 directly right.
   		angle1 = Mathf.Atan2 (rr.x, rr.z) * Mathf.Rad2Deg;
		rr= transform.InverseTransformPoint (b2.transform.position);
   		angle2 = Mathf.Atan2 (rr.x, rr.z) * Mathf.Rad2Deg;
 		// At 60 frames per second boost moves toward 1 by 1 per frame, so a start_boost of 1.5
 		// scales one frame only.
 		rig.velocity *=boost; 
		boost = Mathf.MoveTowards(boost,1,Time.deltaTime  *60f);
  	}

	public void Reset()
	{
      	Son_Goal.Play();
       	Image_But.SetActive(true);
        Invoke("after",0.5f);
        T1.text=scor1.ToString();
        T2.text=scor2.ToString();
        restart();
   	}

    public void after()
    {
        Image_But.SetActive(false);
  	}

	public void restart()
	{
      	transform.position=start_pos;
       	rig.velocity = Vector3.zero;
        rig.angularVelocity = Vector3.zero;
   	}
  	public void OnTriggerEnter(Collider  Other)
	{
		Debug.Log ("BALL OnTriggerEnter"	);
		// Entering anything rooted at b1 scores for side 2, and b2 for side 1.
		if(Other.transform.root == b1.transform) 
		{
		scor2++;
		Reset();
			easy.me.score +=Random.Range (1000,2500);
		}
		if(Other.transform.root == b2.transform) 
		{
		scor1++;
		Reset();
			easy.me.score +=Random.Range (1000,2500);
			 
		}
  		if(Other.tag =="but")
		{

			 // With no holder any goal-tagged trigger calls sport.me.but; with a holder, only
			 // while its z is strictly between -2 and 2.
			 if (follow == null) 
			{
				 sport.me.but (Other.name);
			}
		 	 if (follow != null) 
			{
			 if (follow.transform.position.z < 2) 
			{
				 if (follow.transform.position.z > -2) 
				{
					 sport.me.but (Other.name);
				}
			 }
			}
		}
		if(Other.tag =="out")
		{			
		sport.me.resest();
		}
		if( Other.transform.GetComponent<Basic_anim>() !=null ) 
		{ 
         if(follow==null) 
			 { follow = Other.gameObject ;
			 sport.me.controler = Other.transform.gameObject.GetComponent<Basic_anim>(); 
			  }
          else if(follow.gameObject.GetComponent<Basic_anim>().team != Other.transform.gameObject.GetComponent<Basic_anim>().team )
		  { 			  	
			  follow = Other.gameObject; 
			  sport.me.controler = Other.transform.gameObject.GetComponent<Basic_anim>();
			 if(follow.gameObject.GetComponent<Basic_anim>().team == 0)  
			     {sport.me.pp = follow.gameObject.GetComponent<Basic_anim>();}
			}
		}
	}
	public void OnCollisionEnter (Collision Other)
	{
		Son_Hit.pitch=Random.Range(0.9f,1.1f);
        Son_Hit.volume=Random.Range(0.6f,0.8f);
        Son_Hit.Play();
		if(Other.transform.root.tag =="Player"||Other.transform.root.tag =="GameController" )
 		{
		Debug.Log ("BALL OnCollisionEnter "+Other.gameObject.name);
 		Debug.Log ("BALL OnCollisionEnter "+angle1);
		Debug.Log ("BALL OnCollisionEnter "+angle2 );
		var v = rig.velocity;
		// Hits from Player or GameController roots keep 40 percent of the vertical speed and
		// restart the boost.
		v.y	/=2.5f;
		rig.velocity = v;boost =start_boost;
		 
		 partile.Emit (20);
		}
 		if(Other.transform.root.tag =="Player"  )
 		{
			 transform.LookAt (b2.transform);
 		     // Blends velocity halfway toward the facing goal at the current speed.
 		     rig.velocity = Vector3.Lerp (rig.velocity, transform.forward * rig.velocity.magnitude,0.5f);
		   	 Last_hit =1;
		}
		if(Other.transform.root.tag =="GameController")
 		{
     	 	transform.LookAt (b1.transform);
 		   	rig.velocity = Vector3.Lerp (rig.velocity, transform.forward * rig.velocity.magnitude,0.5f);
			Last_hit =2;
		}
	}
}
