using UnityEngine;
using SimpleSQL;

/// <summary>
/// The level the player has reached in one skill; the SkillData row with the same ID and Level
/// holds its cost and parameters. Level 0 means not learned.
/// </summary>
[System.Serializable]
public class ArchiveSkillData
{
    public ArchiveSkillData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public string ID { get; set; }

    public int Level { get; set; }

    public override string ToString()
    {
        string s = "ID=" + this.ID + " Level=" + this.Level;

        return s;
    }
}
