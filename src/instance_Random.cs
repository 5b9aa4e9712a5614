/*
 * Spawns prefabs at this object's position. Start waits 0.01 s and calls instance_one, which picks
 * a single prefab from the GameManager lists or from obj, according to the flags. If onstarting
 * and ByIlvl are set, bylvl runs 7 s later and scatters loot pickups on Respawn points, with loot
 * levels near GameManager.me.ilvl. When onenab is set, OnEnable repeats instance_one. intance
 * repeatedly spawns count objects tagged Finish and records them in list_obj, and OnDisable
 * destroys everything recorded there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class instance_Random : MonoBehaviour {

    public GameObject[] obj;

    public int count;
    public bool ByIlvl;
    public bool onenab = false;

    public bool onstarting = true;

    public List<GameObject> spawn;

    public bool incar = false;
    public bool inperso = false;
    public bool inweapon = false;


    public bool random_Obj = false;
    public bool
        random_perso = false;
    public bool random_car = false;
     public bool random_inwepaon = false;

    public bool check_distance = false;

    public bool instance_seulement_un = false;
    public bool Active_Obj = false;

    // Use this for initialization
    IEnumerator Start () {

        yield return new WaitForSeconds(0.01f);

        instance_one();

        yield return new WaitForSeconds(7f);
        if (!onstarting) yield break;
        if (ByIlvl)
        {

            bylvl();
        }
	}

    /// <summary>
    /// Every matching flag assigns prefab, and the last true flag wins, in the order: inperso,
    /// inweapon, random_perso, random_car, random_inwepaon, incar, random_Obj.
    /// </summary>
    public void instance_one()
    {
        GameObject prefab = null;

        if (inperso)
        {
            // The modulo wraps the index. For example, inperso 5 with 3 characters picks index 2.
            // The list must not be empty.
            prefab = GameManager.me.perso[GameManager.me.inperso % GameManager.me.perso.Count].iam;
        }

        if (inweapon)
        {
            prefab = GameManager.me.weapon[GameManager.me.inweapon % GameManager.me.weapon.Count].iam;
        }

        if(random_perso)
        {
            // The int overload of Random.Range excludes the maximum, so any index from 0 to
            // Count-1 can be picked.
            prefab = GameManager.me.perso[Random.Range(0, GameManager.me.perso.Count)].iam;
        }
        if (random_car)
        {
            prefab = GameManager.me.car[Random.Range(0, GameManager.me.car.Count)].iam;
        }
        if (random_inwepaon)
        {
            prefab = GameManager.me.weapon[Random.Range(0, GameManager.me.weapon.Count)].iam;
        }

        if (incar)
        {
            prefab = GameManager.me.car[GameManager.me.incar % GameManager.me.car.Count].iam;
        }

        if (random_Obj)
        {
            prefab = obj[Random.Range(0, obj.Length)];
        }

        if (prefab != null) {
            GameObject tt = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
            tt.transform.parent = transform;
            // The clone is activated explicitly in case the prefab was saved inactive.
            tt.SetActive(true);
        }

        if (Active_Obj)
        {
            // This activates an existing element of obj rather than cloning it, and it happens
            // whether or not a prefab was spawned.
            obj[Random.Range(0, obj.Length)].SetActive(true);
        }
    }

    /// <summary>
    /// Returns false if any collider within 10 units is tagged Finish. intance tags its spawns
    /// Finish, so they block further spawns until they are gone.
    /// </summary>
    public bool checkzone()
    {
        bool zone_free = true;
        Collider[] colliders = Physics.OverlapSphere(transform.position, 10f);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject.tag == "Finish")
            {
                zone_free = false;
            }

        }

        return zone_free;
    }

    /// <summary>
    /// OnEnable runs before Start, so with onenab set, instance_one runs both here and in Start on
    /// first activation.
    /// </summary>
    public void OnEnable()
    {
        if (!onenab) return;
        instance_one();
    }

    /// <summary>
    /// Objects spawned by intance are not parented to this object, so they are destroyed here
    /// explicitly.
    /// </summary>
    public void OnDisable()
    {
        for (int i = 0; i < list_obj.Count; i++)
        {
            Destroy(list_obj[i]);
        }

        list_obj.Clear();
    }

    public List<GameObject> list_obj;

    void intance_only()
    {

        GameObject tt = (GameObject)Instantiate(obj[Random.Range(0, obj.Length)], transform.position, transform.rotation);
        tt.transform.SetParent(transform);
    }

    void intance()
    {
        if (checkzone())
        {
            for (int i = 0; i < count; i++)
            {
                GameObject tt = (GameObject)Instantiate(obj[Random.Range(0, obj.Length)], transform.position, transform.rotation);
                tt.gameObject.tag = "Finish";
                list_obj.Add(tt);
            }
        }
        // Reschedules itself every time, after 1.5 to 7.5 s, whether or not it spawned anything.
        Invoke("intance", Random.Range(1.5f, 7.5f));
    }

    void bylvl()
    {
        int lvl = GameManager.me.ilvl;
        List<GameObject> spawn = GameObject.FindGameObjectsWithTag("Respawn").ToList();

        // Spawns 3 to 6 pickups, because the max of 7 is excluded. A spawn point can be picked
        // more than once.
        for (int i = 0, n = Random.Range(3, 7); i < n; i++)
        {

            int ran = Random.Range(0, spawn.Count);

            int rilvl = Random.Range(lvl - 10, lvl + 10);
            // Example: ilvl 5 gives a roll of -5 to 14. With 8 loot entries, a roll of 12 clamps
            // to 7 and a roll of -3 clamps to 0.
            rilvl = Mathf.Clamp(rilvl, 0, invo.me.all.Count - 1);
            GameObject obj2 = (GameObject)Instantiate(obj[Random.Range(0, obj.Length)], spawn[ran].transform.position, Quaternion.identity);

            // Each obj prefab needs a SpriteRenderer and a PlayerLoot component.
            obj2.GetComponent<SpriteRenderer>().sprite = invo.me.all[rilvl].GetComponent<Loot>().icon;
            obj2.GetComponent<PlayerLoot>().iam = invo.me.all[rilvl].GetComponent<Loot>().id;

        }
    }
	
	// Update is called once per frame
	void Update () {
	}
}
