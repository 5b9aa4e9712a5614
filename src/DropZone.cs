using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A zone of invo that holds cards. A card dropped here takes it as drop, and returns into it when
/// its OnEndDrag runs after this OnDrop.
/// </summary>
public class DropZone : MonoBehaviour, IDropHandler
{
    public bool shop;
    public bool result_craft;
    public List<Item> igot = new List<Item>();

    public void OnDrop(PointerEventData eventData)
    {
        DropUI3d card = eventData.pointerDrag.GetComponent<DropUI3d>();
        // A card that could not be dragged has no placeholder and stays where it is.
        if (card == null || card.placeholder == null) return;
        Debug.Log("OnDrop " + name);
        card.lastdrop = card.parentToReturnTo.GetComponent<DropZone>();
        card.drop = this;
        card.parentToReturnTo = transform;
        card.check_change();
        // The card is set in this zone before the craft check, which reads the zones' children;
        // its OnEndDrag runs after this OnDrop.
        card.transform.SetParent(transform);
        invo.me.global_change();
    }

    /// <summary>
    /// Rebuilds igot from the cards under this zone.
    /// </summary>
    public void refresh()
    {
        igot = GetComponentsInChildren<Item>().ToList();
    }
}
