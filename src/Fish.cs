/*
 * Drives a networked player that moves inside clamped bounds and carries a pool of 100 follower
 * objects, of which igot are meant to be active. Start builds the pool, registers the player in
 * easy.me.inpot and lifts invulnerability after three seconds. Loot triggers add followers through
 * grow and actived. Nearby players, Skill triggers and the hit RPC remove followers through
 * desactived. Both paths end in check, which recomputes speed and ends the match on the owner's
 * copy once igot is zero, while OnPhotonSerializeView syncs igot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySteer.Behaviors;



public class Fish : MonoBehaviour
{
    public  GameObject base_steer;
    public  List<GameObject> all;
    public   int igot;
    public   Vector2 limit_x;
    public   Vector2 limit_y;
    public   int iam;
    public bool can_move;

    public float speed=5;
    public PhotonView photonView;



    public bool invu=true;
    public bool ready;

    // Use this for initialization
    IEnumerator Start()
    {
        photonView = this.gameObject.GetComponent<PhotonView>();



        // fake_update runs every 0.1 s to test proximity, and Secure logs the active follower
        // count every second.
        InvokeRepeating("fake_update", 0.1f, 0.1f);
        InvokeRepeating("Secure", 1f, 1f);
        int ia = photonView.ownerId;
        Debug.Log("iam" + ia);
        // Only indices 0 to 9 start active, so each Start adds ten to igot.
        for (int i = 0; i < 100; i++)
        {
            GameObject so = Instantiate(base_steer, transform.position, Quaternion.identity) as GameObject;
            if (i <= 9) {
                so.SetActive(true);
                igot++;
            }

            // Every follower of one player uses the same bot prefab, picked by (Rand + ownerId)
            // modulo its length, e.g. Rand 3, owner 2 and length 4 give index 1.
            GameObject g= easy.me.bot[(PhotonManager.me.Rand +ia) % (easy.me.bot.Length)];
            Instantiate(g, so.transform.position, so.transform.rotation, so.transform);
            so.GetComponent<SteerToFollow>().Target = transform;
            // Integer Random.Range excludes the maximum, so each offset component lies in -5..4.
            so.GetComponent<SteerToFollow>()._distance = new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), Random.Range(-5, 5));
            all.Add(so);
        }

        this.iam = ia;
        easy.me.inpot[iam].play = true;
        easy.me.inpot[iam].menu.SetActive(true);
        // Until invu clears, OnTriggerStay ignores Skill contacts.
        yield return new WaitForSeconds(3);
        invu = false;
    }
    public void fake_update() {
        List<GameObject> players = GameObject.FindGameObjectsWithTag("Player").ToList();
        players.Remove(this.gameObject);
        if (players.Count != 0)
        {
            GameObject nearest = easy.me.proche(players,transform.position);
            // While the object returned by proche stays within 5 units, one follower is lost on
            // each 0.1 s tick.
            if (Vector3.Distance(transform.position,nearest.transform.position) < 5) {
                desactived();
            }
        }
    }
    public  void fake_dead() {
        desactived();

    }

    public void Setiam(int ia)
    {
        photonView=this.gameObject.GetComponent<PhotonView>();
    }

    public void OnDestroy()
    {

    }



    // Update is called once per frame
    void Update()
    {
        // Only the owning copy reads input, unless the game is offline.
        if (photonView.isMine ==false && PhotonNetwork.connected)
        {
            return;
        }
        



        Vector3 ta = transform.position ;
        // The target sits one input step away, and MoveTowards below caps travel at speed times
        // deltaTime per frame.
        ta += new Vector3(ETCInput.GetButtonValue("Horizontal") + Input.GetAxis("Horizontal"), ETCInput.GetButtonValue("Vertical") + Input.GetAxis("Vertical"));
        // limit_x.x acts as the maximum and limit_x.y as the minimum, e.g. (8, -8) keeps x in [-8,
        // 8], and limit_y works the same way.
        if (ta.x >limit_x.x) {
            ta.x =limit_x.x;
        }
        if (ta.x <limit_x.y)
        {
            ta.x = limit_x.y;
        }

        if (ta.y>limit_y.x)
        {
            ta.y = limit_y.x;
        }
        if (ta.y <limit_y.y)
        {
            ta.y = limit_y.y;
        }



        transform.position = Vector3.MoveTowards(this.transform.position, ta, Time.deltaTime*speed);
    }
    [PunRPC]
    public void grow(int me)//grow the good player 
    {
        // actived also increments score, so one grow raises it by two.
        easy.me.score++;

        actived();
    }
    public void check() {
        // Speed falls as followers grow: 0 gives 10, 10 gives 9, and 50 or more gives 5.
        speed = 10 - Mathf.Clamp((float)igot / 10, 0, 5);
        // Reaching zero followers on this player's own copy ends the match and leaves the room.
        if (igot == 0 && (photonView.isMine || !PhotonNetwork.connected))
        {
            foreach (GameObject z in all)
            {

                z.SetActive(false);
            }
            CancelInvoke();
            easy.me.inpot[iam].play = false;
            gameObject.SetActive(false);
            PhotonNetwork.LeaveRoom();
            easy.me.finish("Dead");
        }
    }
    public void actived() {
        // The cap of 100 matches the pool size, and if no inactive follower remains, none is
        // shown.
        igot = Mathf.Clamp(igot + 1, 0, 100);
        easy.me.score++;
        foreach (GameObject follower in all)
        {

            if (follower.activeSelf == false)
            {
                follower.SetActive(true);
                follower.GetComponentInChildren<MeshRenderer>().gameObject.transform.scaleTo(1, Random.Range(0.8f, 1.8f), false);
                follower.transform.position = transform.position;
                follower.transform.rotation = transform.rotation;
                break;
            }
        }
        check();

    }
    public void desactived() {
        easy.me.score++;

        // check runs the end-of-match branch as soon as this brings igot to zero.
        igot--;
        foreach (GameObject follower in all)
        {

            if (follower.activeSelf == true)
            {
                follower.SetActive(false);
                break;
            }
        }
        
        check();
    }


    [PunRPC]
    public void hit(int me)
    {
        Debug.Log("hit");
        // The RPC is sent to every copy, but only the one whose owner id matches the argument
        // loses a follower.
        if (this.photonView.ownerId == me)
        {
            desactived();
        }

    }



    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The owner writes its count, and remote copies overwrite theirs with it.
        if (stream.isWriting)
        {
            stream.SendNext(igot);
        }
        else
        {
            igot = (int)stream.ReceiveNext();
        }
    }
    public void Secure() {
        int cc = 0;
        foreach (GameObject h in all) {
            if (h.activeSelf) {
                cc++;
            }
        
        }
        Debug.Log(cc + " SECURE" + igot);
    }

    public IEnumerator reactive(GameObject loot) {
        // The integer range makes loot return after 4 to 11 seconds.
        yield return new WaitForSeconds(Random.Range(4,12));
        loot.SetActive(true);
      }

    public void OnTriggerEnter(Collider Other) {
        Debug.Log("OnTriggerEnter");
        if (Other.tag == "Loot")
        {
            grow(iam);
            Sonman.me.play_sound(Sonnore.sonbonus, transform.position);
            Other.gameObject.SetActive(false);
            StartCoroutine("reactive", Other.gameObject);

        }
    }
    public void after() {
        ready = false;
    }
    public void OnTriggerStay (Collider Other) {
        if (invu) {
            return;
        }
        // ready blocks further Skill losses until after resets it 0.1 s later, because
        // OnTriggerStay fires on every physics step.
        if (Other.tag == "Skill" && ready == false) {
            ready = true;
            desactived();
            Invoke("after", 0.1f);

        }
    }
    public void OnTriggerExit(Collider Other)
    {
    }
}
