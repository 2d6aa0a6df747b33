/*
 * Describes a prop row keyed by a string ID, with a name, a count and a comment. The named ID
 * constants are the values other code compares against: ShopItemData uses them as defaults, and
 * TostData.Create switches on them.
 */
using UnityEngine;
using SimpleSQL;

[System.Serializable]
public class PropData
{

    public const string PROP_ID_COIN = "MNY000001";
    public const string PROP_ID_DIAMOND = "MNY000002";
    public const string PROP_ID_SOUL = "MNY000003";

    public const string PROP_ID_GRENADE = "WPN010701";
    public const string PROP_ID_AID = "WPN010702";
    public const string PROP_ID_REVIVE = "WPN010703";

    public const string PROP_ID_START_KNIFE = "WPN010101";
    public const string PROP_ID_START_PISTOL = "WPN010201";
    public const string PROP_ID_START_PISTOL2 = "WPN010202";
    public const string PROP_ID_START_GOLD_MP4A1 = "WPN010503";


    /// <summary>
    /// SimpleSQL builds rows through this parameterless constructor.
    /// </summary>
    public PropData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public string ID { get; set; }

    public string Name { get; set; }

    //Count>0 permanent，Count==0 temp
    public int Count { get; set; }

    public string Comment { get; set; }


    public override string ToString()
    {
        string s = "ID=" + this.ID + " Name=" + this.Name + " Count=" + this.Count + " Comment="
            + this.Comment;

        return s;
    }
}
