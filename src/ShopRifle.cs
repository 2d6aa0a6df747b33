/*
 * Rifle category that also adds a separately assigned legend weapon entry to its toggle list and
 * passes it the category's change callback.
 */
using UnityEngine;

public class ShopRifle : ShopCategory
{
    public ShopItem legendWeapon;

    void Start()
    {
        Refresh();
    }
    void Update()
    {

    }

    public override void LoadCategory()
    {
        base.LoadCategory();

        ToggleItems.Add(legendWeapon);

        legendWeapon.OnChangeParentSend = OnChangeParentSend;
    }
}
