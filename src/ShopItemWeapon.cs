/*
 * Weapon entry that handles buying, equipping and ammunition. Buying or equipping clears the
 * equipped flag on other weapons in the same slot group and marks this one. The magazine buttons
 * work out how many bullets are missing, charge coins per bullet and add them. Every weapon
 * archive write goes through SyncWeaponDataToDB. Refresh shows bullets held against capacity and
 * the coin price of each refill option.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItemWeapon : ShopItem
{
    public UILabel bulletAmountLabel;
    public UILabel priceOneMagLabel;
    public UILabel priceFullMagLabel;
    public GameObject goBtnOneMag;
    public GameObject goBtnMaxMag;

    void Start()
    {
        LoadBtns();
    }
    void Update()
    {

    }

    /// <summary>
    /// Keeps the base buy and equip wiring and adds the two magazine buttons.
    /// </summary>
    public override void LoadBtns()
    {
        base.LoadBtns();

        if (goBtnOneMag != null)
        {
            UIEventListener.Get(goBtnOneMag).onClick += OnBtnOneMagClick;
        }
        if (goBtnMaxMag != null)
        {
            UIEventListener.Get(goBtnMaxMag).onClick += OnBtnMaxMagClick;
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        // The ammo labels are skipped when any label is unassigned or the weapon is not in the
        // archive; the base price and owned-state display still runs.
        if (bulletAmountLabel == null || priceOneMagLabel == null || priceFullMagLabel == null)
        {
            return;
        }

        ArchiveWeaponData archiveWeaponData = GlobalDataBase.Instance.QueryWeaponDataInArchive(itemData.ID);
        if (archiveWeaponData == null)
        {
            return;
        }

        WeaponData weaponData = GlobalDataBase.Instance.QueryWeaponDataInRO(itemData.ID);

        // Magazine count after skill bonuses; capacity is MagCapacity times this value.
        int magMax = GlobalDataBase.Instance.GetMagMaxWithSkill(weaponData.MagMax);

        bulletAmountLabel.text = archiveWeaponData.Bullet + "/" + weaponData.MagCapacity * magMax;

        // Prices are MagPrice per bullet. Example: MagCapacity 30 with 4 magazines gives a
        // capacity of 120. Holding 100, both options cover 20 bullets; holding 50, one magazine
        // covers 30 and a full refill covers 70.
        int bulletAmount = BuyBulletCount(BulletBuyTypes.BuyOneMag, archiveWeaponData.Bullet, weaponData.MagCapacity, magMax);
        priceOneMagLabel.text = "" + bulletAmount * weaponData.MagPrice;

        bulletAmount = BuyBulletCount(BulletBuyTypes.BuyFull, archiveWeaponData.Bullet, weaponData.MagCapacity, magMax);
        priceFullMagLabel.text = "" + bulletAmount * weaponData.MagPrice;
    }

    /// <summary>
    /// A bought weapon is equipped at once; nothing happens if the purchase fails.
    /// </summary>
    public override void OnBtnBuyClick(GameObject go)
    {
        if (BuyItem(this))
        {
            WeaponEquip(itemData.ID);

            if (OnChangeParentSend != null)
            {
                OnChangeParentSend();
            }
        }
    }

    public override void OnBtnEquipClick(GameObject go)
    {
        WeaponEquip(itemData.ID);

        if (OnChangeParentSend != null)
        {
            OnChangeParentSend();
        }
    }

    //--Local
    private void OnBtnOneMagClick(GameObject go)
    {
        // The parent is notified even when the bullet purchase fails.
        BuyBullet(this, BulletBuyTypes.BuyOneMag);

        if (OnChangeParentSend != null)
        {
            OnChangeParentSend();
        }
    }

    private void OnBtnMaxMagClick(GameObject go)
    {
        BuyBullet(this, BulletBuyTypes.BuyFull);

        if (OnChangeParentSend != null)
        {
            OnChangeParentSend();
        }
    }

    /// <summary>
    /// Returns true in every case and expects the weapon to be in the archive. The slot group is
    /// cleared first and this weapon is set after, so its own flag is not cleared again.
    /// </summary>
    public bool WeaponEquip(string weaponID)
    {
        WeaponData weaponData = GlobalDataBase.Instance.QueryWeaponDataInRO(weaponID);
        WeaponUnEquip(weaponData.WeaponType);

        ArchiveWeaponData archiveWeaponData = GlobalDataBase.Instance.QueryWeaponDataInArchive(weaponID);
        archiveWeaponData.IsEquiped = true;

        SyncWeaponDataToDB(archiveWeaponData);

        return true;
    }

    /// <summary>
    /// Slot groups are knives alone, pistols alone, and shotguns, sniper rifles, rifles and machine
    /// guns together, so equipping any of the last four unequips the others. An unlisted type
    /// clears nothing. Weapons missing from the archive are skipped, and only records that were
    /// equipped are written.
    /// </summary>
    private void WeaponUnEquip(int weaponType)
    {
        List<int> weaponTypeInRO = new List<int>();
        switch (weaponType)
        {
            case (int)WeaponType_Enum.Knife:
                weaponTypeInRO.Add((int)WeaponType_Enum.Knife);
                break;
            case (int)WeaponType_Enum.Pistols:
                weaponTypeInRO.Add((int)WeaponType_Enum.Pistols);
                break;
            case (int)WeaponType_Enum.Shotguns:
            case (int)WeaponType_Enum.SniperRifle:
            case (int)WeaponType_Enum.Rifle:
            case (int)WeaponType_Enum.MachineGun:
                weaponTypeInRO.Add((int)WeaponType_Enum.Shotguns);
                weaponTypeInRO.Add((int)WeaponType_Enum.SniperRifle);
                weaponTypeInRO.Add((int)WeaponType_Enum.Rifle);
                weaponTypeInRO.Add((int)WeaponType_Enum.MachineGun);
                break;
        }

        foreach (int id in weaponTypeInRO)
        {
            List<WeaponData> weapons = GlobalDataBase.Instance.QueryWeaponDatasInRO(id);
            foreach (var weapon in weapons)
            {
                ArchiveWeaponData archiveWeaponData = GlobalDataBase.Instance.QueryWeaponDataInArchive(weapon.WeaponBaseID);
                if(archiveWeaponData == null)
                {
                    continue;
                }

                if (archiveWeaponData.IsEquiped)
                {
                    archiveWeaponData.IsEquiped = false;

                    SyncWeaponDataToDB(archiveWeaponData);
                }
            }
        }
    }

    /// <summary>
    /// Returns false if the weapon has no table row or no archive record. The count uses the same
    /// skill-adjusted capacity as Refresh, so the amount charged matches the shown price.
    /// </summary>
    public bool BuyBullet(ShopItem item, BulletBuyTypes buyType)
    {
        ShopItemData shopItemData = item.itemData;

        WeaponData weaponData = GlobalDataBase.Instance.QueryWeaponDataInRO(shopItemData.ID);
        if (weaponData == null)
        {
            Debug.Log("购买子弹失败，未找到武器配置！" + shopItemData);
            return false;
        }

        ArchiveWeaponData archiveWeaponData = GlobalDataBase.Instance.QueryWeaponDataInArchive(shopItemData.ID);
        if (archiveWeaponData == null)
        {
            Debug.Log("购买子弹失败，武器尚未购买！" + shopItemData.ID);
            return false;
        }

        int bulletCount = BuyBulletCount(buyType, archiveWeaponData.Bullet, weaponData.MagCapacity, GlobalDataBase.Instance.GetMagMaxWithSkill(weaponData.MagMax));

        return BuyBullet(shopItemData.ID, bulletCount, weaponData.MagPrice);
    }

    //--计算购买子弹数量
    private int BuyBulletCount(BulletBuyTypes buyType, int hasBullet, int bulletPerMag, int maxMag)
    {
        // Missing bullets are capacity minus bullets held. One magazine buys the smaller of
        // MagCapacity and the missing count, e.g. 20 when 20 are missing; a full refill buys all
        // missing. None yields 0.
        int maxBullet = bulletPerMag * maxMag;
        int lackBullet = maxBullet - hasBullet;
        int bulletCount = 0;
        switch (buyType)
        {
            case BulletBuyTypes.BuyOneMag:
                if (lackBullet >= bulletPerMag)
                {
                    bulletCount = bulletPerMag;
                }
                else
                {
                    bulletCount = lackBullet;
                }
                break;
            case BulletBuyTypes.BuyFull:
                bulletCount = lackBullet;
                break;
        }
        return bulletCount;
    }

    /// <summary>
    /// This overload takes an already computed count and a per-bullet price, and charges their
    /// product in coins.
    /// </summary>
    private bool BuyBullet(string weaponID, int bulletCount, int bulletPrice)
    {
        ArchiveWeaponData archiveWeaponData = GlobalDataBase.Instance.QueryWeaponDataInArchive(weaponID);
        if (archiveWeaponData == null)
        {
            Debug.Log("购买子弹失败，武器尚未购买！" + weaponID);
            return false;
        }

        //--消费物品
        // Currency is spent before bullets are added. If the spend fails, the weapon is left
        // untouched.
        if (!GlobalDataBase.Instance.CostProp(PropData.PROP_ID_COIN, bulletPrice * bulletCount))
        {
            return false;
        }

        archiveWeaponData.Bullet += bulletCount;
        SyncWeaponDataToDB(archiveWeaponData);

        return true;
    }

    /// <summary>
    /// Sets IsBattleWeaponDirty on the cached user data with every weapon archive write this class
    /// makes.
    /// </summary>
    private void SyncWeaponDataToDB(ArchiveWeaponData archiveWeaponData)
    {
        GlobalDataBase.Instance.UpdateWeaponDataInArchive(archiveWeaponData);
        GlobalDataBase.Instance.CachedUserData.IsBattleWeaponDirty = true;
    }
}
