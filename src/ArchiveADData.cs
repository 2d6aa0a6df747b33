using UnityEngine;
using SimpleSQL;

/// <summary>
/// Versions of the six promotion icons already downloaded; an icon is fetched again only when the
/// cloud trigger data carries a greater version.
/// </summary>
[System.Serializable]
public class ArchiveADData
{
    public ArchiveADData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public int ID { get; set; }

    public int ADIconVersion1 { get; set; }
    public int ADIconVersion2 { get; set; }
    public int ADIconVersion3 { get; set; }
    public int ADIconVersion4 { get; set; }
    public int ADIconVersion5 { get; set; }
    public int ADIconVersion6 { get; set; }

    public override string ToString()
    {
        string s = "ID=" + this.ID + " ADIconVersion1=" + this.ADIconVersion1 + " ADIconVersion2=" + this.ADIconVersion2 +
            " ADIconVersion3=" + this.ADIconVersion3 + " ADIconVersion4=" + this.ADIconVersion4 +
            " ADIconVersion5=" + this.ADIconVersion5 + " ADIconVersion6=" + this.ADIconVersion6;

        return s;
    }
}
