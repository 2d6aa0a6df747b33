using UnityEngine;
using SimpleSQL;

/// <summary>
/// A weapon or consumable the player owns, keyed by the WeaponBase identifier of WeaponData.
/// Count is how many are held (grenades, aid kits, revives), Bullet the spare ammunition.
/// </summary>
[System.Serializable]
public class ArchiveWeaponData
{
    public ArchiveWeaponData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    //WeaponBase表Identifier
    public string WeaponBaseID { get; set; }

    public int Level { get; set; }
    public bool IsEquiped { get; set; }
    public int Count { get; set; }
    public int Bullet { get; set; }

    public override string ToString()
    {
        string s = "WeaponBaseID=" + this.WeaponBaseID + " Level=" + this.Level + " IsEquiped=" + this.IsEquiped +
            " Count=" + this.Count + " Bullet=" + this.Bullet;

        return s;
    }
}
