using UnityEngine;

/// <summary>
/// Data of an item prefab. invo renumbers id and iam to the item's index in its list.
/// </summary>
public class Loot : MonoBehaviour
{
    public int id;
    public int iam;
    public int cost;
    public int sell;
    public string rname;
    public Sprite icon;
    public int atk;
    public int def;
    public int mtk;
}
