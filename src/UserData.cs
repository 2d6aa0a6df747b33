using UnityEngine;
using SimpleSQL;

/// <summary>
/// A single-row user record; ArchiveDBVersion tracks the schema version of the save archive.
/// </summary>
[System.Serializable]
public class UserData
{
    public UserData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    //若要支持多用户，使用ID作为主键
    public int ID { get; set; }

    public int ArchiveDBVersion { get; set; }


    public override string ToString()
    {
        string s = "ID=" + this.ID + " ArchiveDBVersion=" + this.ArchiveDBVersion;

        return s;
    }
}
