/*
 * Knife category; on Start it fills its entries through the inherited Refresh.
 */
using UnityEngine;

public class ShopKnife : ShopCategory
{
    void Start()
    {
        Refresh();
    }
    void Update()
    {

    }
}
