using UnityEngine;
using SimpleSQL;

/// <summary>
/// Record keyed by ID in the local save database through SimpleSQL; ToString is for logging only.
/// </summary>
[System.Serializable]
public class MercData
{
    public MercData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public string ID { get; set; }

    public string Name { get; set; }


    public override string ToString()
    {
        string s = "ID=" + this.ID + " Name=" + this.Name;

        return s;
    }
}
