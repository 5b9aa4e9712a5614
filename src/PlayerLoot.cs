using UnityEngine;

/// <summary>
/// Loot pickup in the world; iam is the index of the item in invo.me.all.
/// </summary>
public class PlayerLoot : MonoBehaviour
{
    public int iam;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            Debug.Log("PlayerLoot " + iam);
            invo.me.drop_this_loot(iam);
            Destroy(gameObject);
        }
    }
}
