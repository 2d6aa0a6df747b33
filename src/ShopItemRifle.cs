/*
 * Rifle entry built on ShopItemWeapon; its Refresh adds nothing to the base one.
 */
using UnityEngine;

public class ShopItemRifle : ShopItemWeapon
{
    void Start()
    {
        LoadBtns();
    }
    void Update()
    {

    }

    public override void Refresh()
    {
        base.Refresh();


    }
}
