/*
 * Describes one shop entry: which prop, how many, and its price.
 */
using UnityEngine;


[System.Serializable]
public class ShopItemData
{
    /// <summary>
    /// Default entry: one grenade for 100 coins.
    /// </summary>
    public string ID = PropData.PROP_ID_GRENADE;
    public int count = 1;

    //货币类型
    public string priceID = PropData.PROP_ID_COIN;
    //货币数量
    public int priceCount = 100;

    public ShopItemData()
    {

    }


}
