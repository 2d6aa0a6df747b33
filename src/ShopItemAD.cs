/*
 * Shop entry that grants its item through a rewarded video instead of a purchase. A buy click logs
 * an analytics event keyed by the item's name followed by its count. If the video starts, itemData
 * is stored as the pending reward. CanPlay controls whether Refresh shows a disabling mask.
 */
using UnityEngine;

public class ShopItemAD : ShopItem
{
    public GameObject goDisableMask;

    public bool CanPlay
    {
        get;
        set;
    }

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

        if(goDisableMask != null)
        {
            if(CanPlay)
            {
                goDisableMask.SetActive(false);
            }
            else
            {
                goDisableMask.SetActive(true);
            }
        }
    }

    public override void OnBtnBuyClick(GameObject go)
    {
        string adKey = GlobalDataBase.Instance.QueryNameInRO(itemData.ID);
        adKey += itemData.count;
        GlobalAnalyse.CountEventAD(adKey);

        if (GlobalGoogleAds.Instance.ShowVideo())
        {
            GlobalGoogleAds.Instance.RewardInfo = itemData;
        }
    }

    public override void OnBtnEquipClick(GameObject go)
    {

    }
}
