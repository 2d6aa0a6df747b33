/*
 * Consumable entry with an owned/maximum counter, e.g. "3/5". A buy click is ignored once the
 * owned amount reaches the maximum. Otherwise it buys one purchase's count and notifies the parent
 * whether or not the purchase succeeded.
 */
using UnityEngine;

public class ShopItemSupply : ShopItem
{
    public UILabel hasAmountLabel;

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

        if(hasAmountLabel == null)
        {
            return;
        }

        hasAmountLabel.text = GlobalDataBase.Instance.QueryPropAmount(itemData.ID) + "/" + GlobalDataBase.Instance.QueryPropAmountMax(itemData.ID);
    }

    public override void OnBtnBuyClick(GameObject go)
    {
        if(GlobalDataBase.Instance.QueryPropAmount(itemData.ID) >= GlobalDataBase.Instance.QueryPropAmountMax(itemData.ID))
        {
            return;
        }
        BuyItem(this);

        if (OnChangeParentSend != null)
        {
            OnChangeParentSend();
        }
    }

    public override void OnBtnEquipClick(GameObject go)
    {

    }
}
