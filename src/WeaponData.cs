/*
 * Maps a weapon row keyed by WeaponBaseID, holding combat stats, magazine values, price and a UI
 * icon name. WeaponType is stored as an int, and the helper methods classify it by comparing it
 * against WeaponType_Enum values cast to int. The categories overlap: a Knife is both close-in and
 * knife, while any type not listed in a helper returns false from it.
 */
using UnityEngine;
using SimpleSQL;

[System.Serializable]
public class WeaponData
{
    public WeaponData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    //WeaponBase表Identifier
    public string WeaponBaseID { get; set; }

    //武器类型
    public int WeaponType { get; set; }

    public string Name { get; set; }
    public int Attack { get; set; }
    public int MagCapacity { get; set; }
    public int MagMax { get; set; }

    public int MagPrice { get; set; }

    public int FireRate { get; set; }

    public float ShotSpread { get; set; }

    public string IconUISwitch { get; set; }

    /// <summary>
    /// Close-in covers both Knife and Katana. A Katana therefore returns true here but false from
    /// IsKnifeWeapon.
    /// </summary>
    [Ignore]
    public bool IsCloseInWeapon()
    {
        switch (WeaponType)
        {
            case (int)WeaponType_Enum.Knife:
            case (int)WeaponType_Enum.Katana:
                return true;
        }

        return false;
    }

    [Ignore]
    public bool IsKnifeWeapon()
    {
        switch (WeaponType)
        {
            case (int)WeaponType_Enum.Knife:
                return true;
        }

        return false;
    }

    [Ignore]
    public bool IsPistolWeapon()
    {
        switch (WeaponType)
        {
            case (int)WeaponType_Enum.Pistols:
                return true;

        }

        return false;
    }

    /// <summary>
    /// Shotguns, rifles, sniper rifles and machine guns all count as rifles here. Pistols are kept
    /// separate in IsPistolWeapon.
    /// </summary>
    [Ignore]
    public bool IsRifleWeapon()
    {
        switch (WeaponType)
        {
            case (int)WeaponType_Enum.Shotguns:
            case (int)WeaponType_Enum.Rifle:
            case (int)WeaponType_Enum.SniperRifle:
            case (int)WeaponType_Enum.MachineGun:
                return true;
        }

        return false;
    }

    public override string ToString()
    {
        string s = "WeaponBaseID=" + this.WeaponBaseID + " WeaponType=" + this.WeaponType + " Name=" + this.Name + " Attack=" + this.Attack +
            " MagCapacity=" + this.MagCapacity + " MagMax=" + this.MagMax + " MagPrice=" + this.MagPrice + " FireRate=" + this.FireRate +
            " ShotSpread=" + this.ShotSpread + " IconUISwitch=" + this.IconUISwitch;

        return s;
    }
}
