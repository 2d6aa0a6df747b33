using UnityEngine;
using SimpleSQL;

/// <summary>
/// The player's single save row: money, health, day and week progress, counters, options and
/// boot flags. GlobalDataBase keeps it cached and writes it back on pause and quit.
/// </summary>
[System.Serializable]
public class ArchiveUserData
{
    public ArchiveUserData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public int ID { get; set; }

    /// <summary>
    /// Matches UserData.ArchiveDBVersion of the read-only data once the save is up to date.
    /// </summary>
    public int DBVersion { get; set; }

    public int Coin { get; set; }
    public int Diamond { get; set; }
    public int Soul { get; set; }
    public int Hp { get; set; }

    // Day within the current week; a new save holds 0.
    public int DayCount { get; set; }
    // Best total of days survived.
    public int MaxDays { get; set; }
    // Week (run through all the waves), starting at 1.
    public int WeekCount { get; set; }

    public int DeathCount { get; set; }
    public int KillCount { get; set; }
    public int RateTimes { get; set; }
    public int ADTimes { get; set; }

    /// <summary>
    /// Touch look sensitivity from the pause panel's slider, 0 to 1.
    /// </summary>
    public float OpSensitive { get; set; }

    public bool IsSoundOn { get; set; }
    public bool IsFirstBoot { get; set; }
    public bool IsDeathBoot { get; set; }
    public bool IsDeathCleanUp { get; set; }
    public bool IsBattleWeaponDirty { get; set; }

    public override string ToString()
    {
        string s = "ID=" + this.ID + " DBVersion=" + this.DBVersion + " Coin=" + this.Coin + " Diamond=" + this.Diamond +
            " Soul=" + this.Soul + " Hp=" + this.Hp + " DayCount=" + this.DayCount + " MaxDays=" + this.MaxDays +
            " WeekCount=" + this.WeekCount + " DeathCount=" + this.DeathCount + " KillCount=" + this.KillCount +
            " RateTimes=" + this.RateTimes + " ADTimes=" + this.ADTimes + " OpSensitive=" + this.OpSensitive +
            " IsSoundOn=" + this.IsSoundOn + " IsFirstBoot=" + this.IsFirstBoot + " IsDeathBoot=" + this.IsDeathBoot +
            " IsDeathCleanUp=" + this.IsDeathCleanUp + " IsBattleWeaponDirty=" + this.IsBattleWeaponDirty;

        return s;
    }
}
