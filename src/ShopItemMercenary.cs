/*
 * Mercenary entry where buying or equipping makes this mercenary the one equipped. After a
 * successful purchase or an equip click, it clears every other equipped mercenary in the archive,
 * marks this one and notifies the parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemMercenary : ShopItem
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

    public override void OnBtnBuyClick(GameObject go)
    {
        if (BuyItem(this))
        {
            MercEquip(itemData.ID);

            if (OnChangeParentSend != null)
            {
                OnChangeParentSend();
            }
        }
    }

    public override void OnBtnEquipClick(GameObject go)
    {
        MercEquip(itemData.ID);

        if (OnChangeParentSend != null)
        {
            OnChangeParentSend();
        }
    }

    /// <summary>
    /// Returns true on both paths. An already-equipped mercenary returns early without touching the
    /// others. Otherwise each equipped record is cleared and saved before this one is set and
    /// saved, so it ends as the only equipped record that QueryMercDatasInArchive returns.
    /// </summary>
    public bool MercEquip(string mercID)
    {
        ArchiveMercData archiveMercData = GlobalDataBase.Instance.QueryMercDataInArchive(mercID);
        if (archiveMercData.IsEquiped)
        {
            return true;
        }

        MercUnEquip();

        archiveMercData.IsEquiped = true;
        GlobalDataBase.Instance.UpdateMercDataInArchive(archiveMercData);

        return true;
    }

    private void MercUnEquip()
    {
        List<ArchiveMercData> archiveMercDatas = GlobalDataBase.Instance.QueryMercDatasInArchive();
        foreach (var item in archiveMercDatas)
        {
            if (item.IsEquiped)
            {
                item.IsEquiped = false;
                GlobalDataBase.Instance.UpdateMercDataInArchive(item);
            }
        }
    }
}
