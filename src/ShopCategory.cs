/*
 * Groups the ShopItem components under its object and refreshes them together; the list is filled
 * lazily on first Refresh, and each item gets OnChangeParentSend so a change reported by one item
 * refreshes all of its siblings.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCategory : MonoBehaviour
{
    public ShopCategory()
    {
    }

    public List<ShopItem> ToggleItems { get; set; }

    void Start()
    {
    }

    void Update()
    {

    }

    public virtual void LoadCategory()
    {
        ToggleItems = new List<ShopItem>(gameObject.GetComponentsInChildren<ShopItem>());
        foreach (var item in ToggleItems)
        {
            item.OnChangeParentSend = OnChangeParentSend;
        }
    }

    public virtual void Refresh()
    {
        // Loading repeats on each call while no active ShopItem children exist, since
        // GetComponentsInChildren skips inactive ones.
        if (ToggleItems == null || ToggleItems.Count == 0)
        {
            LoadCategory();
        }
        foreach (var item in ToggleItems)
        {
            item.Refresh();
        }
    }

    public virtual void OnChangeParentSend()
    {
        Refresh();
    }
}
