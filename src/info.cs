/*
 * Holds one unit's combat stats and runs its damage and death handling. Start creates the optional
 * Canvas and Skill children and caches the child Animator, Basic_anim, cible and deplace
 * components. At the end of the first frame it can load life and attack from GameManager by role
 * and attach a weapon to the right hand. Every damage entry point ends in Hit, which adds variance
 * and critical hits, blocks further hits for 0.1 s, and hands off to check_if_life. check_if_life
 * shuts the unit down once when life reaches zero. For team 0 units, Update keeps select in step
 * with easy.me.iam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class info : MonoBehaviour {

    [System.Serializable]
    public class setup_class
    {
        public Use.Stat life;
        public Use.Stat pow_atk;
    }

    public bool select;
    public int iam = 0;
    public int team = 0;
    public int lvl = 0;


    public GameObject Canvas;
    public GameObject Skill;

    /// <summary>
    /// When true, Start calls setup after one frame, which overwrites life, pow_atk and, for
    /// players, max_life.
    /// </summary>
    public  bool dosetup = false;

    public bool force_easy = false;

    public bool create_weapon = false;

    /// <summary>
    /// When set, death calls easy.me.finish with this object's name.
    /// </summary>
    public bool end_on_dead = false;

    public bool bot = false;
    public bool boss = false;
    public int Energie = 0;
    /// <summary>
    /// Hit sets this at the start of each accepted hit and after_hit clears it 0.1 s later, so any
    /// hit inside that window is dropped.
    /// </summary>
    public bool invu = false;
    public bool dead = false;
    [HideInInspector]
    public bool canmove = true;


    /// <summary>
    /// Hit subtracts only whole numbers, because it truncates damage to an int before subtracting.
    /// </summary>
    public float life = 5;
    public int max_life = 5;
    public float pow_atk = 5f;

    [Header("DMG")]
    public float critique = 1f;
    public float critique_factor = 1.1f;

    /// <summary>
    /// A negative value keeps the body. Zero or more destroys the root object that many seconds
    /// after death.
    /// </summary>
    public float destroy_after = -1;

	public bool see_txt = true;

    [HideInInspector]
    public Basic_anim basic;
    [HideInInspector]
    public Animator meca;
    public fast_meca fast;

    public setup_class Setup;
    cible cib;
    [HideInInspector]
    public deplace dep;

    public void Set_bot(bool bo)
    {
        bot = bo;
    }
    public void Set_boss(bool bo)
    {
        boss = bo;
    }

    /// <summary>
    /// Points easy.me.iam at this object, which team 0 units read in Update as their selection.
    /// </summary>
    public void hitme()
    {
        easy.me.iam = this.gameObject;
    }

    public void Set_iam(int i)
    {
        iam = i;
    }

    IEnumerator Start()
    {
        if (Canvas != null)
        {
            GameObject canvas = Instantiate(Canvas, transform.position, Quaternion.identity) as GameObject;
            canvas.transform.SetParent(transform);
            canvas.SetActive(true);
        }
        
        if (Skill != null)
        {
            // The field is replaced by the clone, so from here on Skill refers to the child
            // instance, not the prefab.
            Skill = Instantiate(Skill, transform.position, transform.rotation) as GameObject;
            Skill.transform.SetParent(transform);
            Skill.SetActive(true);


        }
        
        // Looks up the Animator only when none is assigned, so an animator set in the inspector is
        // kept.
        if (meca == null && GetComponentInChildren<Animator>() != null)
        {
            meca = GetComponentInChildren<Animator>();
        }
        if (GetComponentInChildren<Basic_anim>() != null)
        {
            basic = GetComponentInChildren<Basic_anim>();
        }
        if (GetComponentInChildren<cible>() != null)
        {
            cib = GetComponentInChildren<cible>();
        }
        if (GetComponentInChildren<deplace>() != null)
        {
            dep = GetComponentInChildren<deplace>();
        }
        
        // Defers setup and weapon creation until the end of the first frame, after the child
        // lookups above.
        yield return new WaitForEndOfFrame();
        if (dosetup)
        {
            setup();
        }

        if (create_weapon)
        {
            // Needs meca to be set and humanoid with a right-hand bone.
            GameObject stuffpos = meca.GetBoneTransform(HumanBodyBones.RightHand).gameObject;
            GameObject prefab = GameManager.me.weapon[GameManager.me.inweapon].iam;
            GameObject obj = (GameObject)Instantiate(prefab, stuffpos.transform.localPosition, Quaternion.identity);
            obj.transform.parent = stuffpos.transform;
            // Parenting first and then zeroing the local angles and position puts the weapon
            // exactly on the hand bone, whatever position it was spawned at.
            obj.transform.localEulerAngles = Vector3.zero;
			obj.transform.localPosition= Vector3.zero;

        }

        if (bot)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // This runs after setup, so the forced bot flag only affects later checks such as scoring
        // and death rewards, not the stats already loaded.
        if (gameObject.CompareTag("GameController"))
        {
            bot = true;
        }
    }

    public void Upgrade()
    {
        lvl++;
    }

    public void setup()
    {
        // Boss is checked first, so a unit that is both boss and bot gets boss stats.
        if (boss)
        {
            life = GameManager.me.Calcul(cc.Boss_Life);
            pow_atk = GameManager.me.Calcul(cc.Boss_atk);
            Debug.Log("Boss life " + life);
            Debug.Log("Boss atk " + pow_atk);
            float[] fac = new float[3];
            fac[0] = 1.0f;
            fac[1] = 1.1f;
            fac[2] = 1.2f;

            // Scale cycles through 1.0, 1.1 and 1.2 by level. For example, inlevel 4 gives 4 % 3 =
            // 1, so the scale is 1.1.
            float modu = fac[GameManager.me.inlevel % fac.Length];
            transform.localScale = new Vector3(modu, modu, modu);
        }
        else
        {
            if (bot)
            {
                life = GameManager.me.Calcul(cc.Bot_life);
                pow_atk = GameManager.me.Calcul(cc.Bot_atk);
            }
            else
            {
                // GameManager keeps the untruncated value while the unit keeps an int. For
                // example, if Calcul returns 12.7, GameManager.me.life is 12.7 while life and
                // max_life are 12.
                GameManager.me.life = GameManager.me.Calcul(cc.Player_life);
                life = (int)GameManager.me.Calcul(cc.Player_life);
                max_life = (int)life;
                pow_atk = GameManager.me.Calcul(cc.Player_dmg);

                // Calcul speed car
                if (dep != null)
                {
                    // The character's speed and nitro are added, not assigned, so running setup
                    // twice stacks the bonus.
                    dep.max_speed.y += GameManager.me.perso[GameManager.me.inperso].speed;
                    dep.max_speed.z += GameManager.me.perso[GameManager.me.inperso].speed;
                    dep.boost.y += GameManager.me.perso[GameManager.me.inperso].nitro;
                }
            }
            Debug.Log("Player life " + life);
            Debug.Log("Player atk " + pow_atk);
        }

    }

    public void takedmgb()
    {
        Hit(1);
    }
    public void takethis(float dd)
    {
        Hit(dd);
    }

    /// <summary>
    /// Hits from the unit itself are ignored. A null action deals no damage. Otherwise the damage
    /// is the attacker's pow_atk times its fast.Dmg_Multiplier, or times 1 without fast. For
    /// example, pow_atk 5 with a multiplier of 2 calls Hit(10).
    /// </summary>
    public void takedmg(info action)
    {

        if (action == this && !dead)
        {
            return;
        }

        float boost = 1f;
        if (action != null && action.fast != null)
        {
            boost = action.fast.Dmg_Multiplier;
        }
        Debug.Log("Info takedmg" + gameObject.name);
        if (action != null)
        {
            Hit((action.pow_atk) * boost);
        }

    }

    /// <summary>
    /// Worked example: dmg 10 plus variance gives 10.6, and a critical hit at factor 1.1 makes it
    /// 11.66. Life then drops by 11, and a non-bot adds 11 to the score. The damage text receives
    /// the float value.
    /// </summary>
    public void Hit(float dmg)
    {

        if (!invu && !dead)
        {
            invu = true;
            bool iscritique = false;

            // Adds up to 10% of the incoming damage.
            dmg += Random.Range(0f, dmg * 0.1f);

            if (Random.Range(0, 100) < critique)
            {
                iscritique = true;
                dmg *= critique_factor;
            }
            life -= (int)dmg;

            if (!bot)
            {
                easy.me.score += (int)dmg;
            }

            // Sends "hit" to every component under the root object. Objects without a receiver are
            // skipped without error.
            gameObject.transform.root.BroadcastMessage("use_by_name", "hit", SendMessageOptions.DontRequireReceiver);

            if (see_txt)
            {
                GameObject txt = Instantiate(Resources.Load("txt_dmg"), transform.position, Quaternion.identity) as GameObject;

                easy.me.Calcul_dmg(dmg);
                txt.GetComponent<txtdmg>().st = GameManager.me.txt_int(dmg);

                if (iscritique)
                {
                    txt.GetComponent<txtdmg>().iscritique = true;
                }
            }
            
            if (meca != null && meca.isInitialized)
            {

                int state = meca.GetCurrentAnimatorStateInfo(0).fullPathHash;
                // Sets the hit bool only when the base layer is not already in the hit state.
                if (state != Animator.StringToHash("Base Layer.hit"))
                {
                    meca.SetBool("hit", true);
                }
                
            }
            
            check_if_life();
            // The invulnerability window opens only after death is checked, so the killing hit is
            // processed in full.
            Invoke("after_hit", 0.1f);
        }
    }

    /// <summary>
    /// The !dead guard makes the death sequence run only once.
    /// </summary>
    public void check_if_life()
    {
        if (life <= 0 && !dead)
        {
            if (end_on_dead)
            {
                easy.me.finish(name + " End ");
            }

            dead = true;

            // Clearing the root tag stops lookups by tag from finding the dead unit.
            transform.root.tag = "Untagged";
            gameObject.transform.root.BroadcastMessage("Set_dead", true, SendMessageOptions.DontRequireReceiver);

            if (meca != null && meca.isInitialized)
            {
                meca.SetBool("dead", true);
            }

            if (gameObject.GetComponentInChildren<instance_Random>() != null)
            {
                // The instance_Random child is detached before components are disabled, so it
                // keeps running. Its mesh gets a convex MeshCollider, which a non-kinematic
                // Rigidbody needs, and it is pushed with an explosion force from its own position.
                instance_Random obj = gameObject.GetComponentInChildren<instance_Random>();
                obj.transform.parent = null;
                MeshRenderer mes = obj.transform.GetComponentInChildren<MeshRenderer>();
                mes.gameObject.AddComponent<MeshCollider>();
                mes.gameObject.GetComponent<MeshCollider>().convex = true;
                obj.gameObject.AddComponent<Rigidbody>();
                obj.gameObject.GetComponent<Rigidbody>().AddExplosionForce(10, obj.transform.position, 10);

            }

            if (gameObject.GetComponentsInChildren<MonoBehaviour>().Length > 0)
            {
                // This also disables this info component, so Update stops after death. The rest of
                // this call still runs.
                foreach (var c in gameObject.GetComponentsInChildren<MonoBehaviour>())
                {
                    if (c != null)
                    {
                        c.enabled = false;
                    }
                }
            }

            // Stops all motion and turns gravity off, so the body stays where it fell.
            foreach (var c in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                c.velocity = Vector3.zero;
                c.angularVelocity = Vector3.zero;
                c.useGravity = false;
            }

            if (gameObject.GetComponent<NavMeshAgent>() != null)
            {
                gameObject.GetComponent<NavMeshAgent>().Stop();
                Destroy(gameObject.GetComponent<NavMeshAgent>());
            }

            if (gameObject.GetComponent<CapsuleCollider>() != null)
            {
                gameObject.GetComponent<CapsuleCollider>().enabled = false;
            }
            if (gameObject.GetComponent<deplace>() != null)
            {
                Destroy(gameObject.GetComponent<deplace>());
            }
            if (gameObject.GetComponent<cible>() != null)
            {
                Destroy(gameObject.GetComponent<cible>());
            }
            if (gameObject.GetComponent<MecaBot>() != null)
            {
                Destroy(gameObject.GetComponent<MecaBot>());
            }
            if (gameObject.GetComponent<MecaMagnitude>() != null)
            {
                Destroy(gameObject.GetComponent<MecaMagnitude>());
            }
            if (basic != null)
            {
                if (basic.car != null)
                {
                    Destroy(basic.car);
                }
                if (basic.fake_target != null)
                {
                    Destroy(basic.fake_target.gameObject);
                }
            }

            if (destroy_after >= 0f)
            {
                Destroy(gameObject.transform.root.gameObject, destroy_after);
            }

            if (bot)
            {
                
                // The current character's level rises only when the perso list has entries.
                if (GameManager.me.perso.Count > 0)
                {
                    GameManager.me.perso[GameManager.me.inperso].level++;
                }

                if (boss)
                {
                    easy.me.youwin = true;
                    // Random.Range with ints excludes the maximum, so the bonus is 2500 to 4999.
                    easy.me.score += Random.Range(2500, 5000);
                    GameManager.me.ilvl++;
                    GameManager.me.fakeloot++;
                }
                else
                {
                    easy.me.bot_dead();
                }
            }
        }
    }

    public void after_hit()
    {
        invu = false;
    }
    
    /// <summary>
    /// When selection moves away from this unit, its cible targets the newly selected object, if
    /// one exists.
    /// </summary>
    void Update()
    {
        if (team == 0)
        {
            bool old_select = select;
            
            if (easy.me.iam == this.gameObject)
            {
                select = true;
            }
            else
            {
                select = false;
            }

            if (!select && old_select)
            {
                if (cib != null)
                {
                    Debug.Log("Info have Deselect " + name);
                    if (easy.me.iam != null)
                    {
                        cib.Target = easy.me.iam;
                    }
                }
            }
        }
    }
}
