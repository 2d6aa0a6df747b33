using UnityEngine;
using SimpleSQL;

/// <summary>
/// A mercenary the player owns, keyed by the MercData ID; only one is equipped at a time.
/// </summary>
[System.Serializable]
public class ArchiveMercData
{
    public ArchiveMercData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public string ID { get; set; }

    public int Level { get; set; }
    public bool IsEquiped { get; set; }
    public int Count { get; set; }

    public override string ToString()
    {
        string s = "ID=" + this.ID + " Level=" + this.Level + " IsEquiped=" + this.IsEquiped + " Count=" + this.Count;

        return s;
    }
}
