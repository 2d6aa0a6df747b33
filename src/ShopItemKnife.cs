/*
 * Knife entry: all behaviour comes from ShopItemWeapon, and Start only wires the buttons.
 */
using UnityEngine;

public class ShopItemKnife : ShopItemWeapon
{
    void Start()
    {
        LoadBtns();
    }
    void Update()
    {

    }
}
