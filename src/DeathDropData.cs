using UnityEngine;

/// <summary>
/// One entry of an NPC's drop table (WidgetDeathDrop): the prop dropped, how many, and its weight
/// among the table's entries. Name is filled at drop time from the read-only data and serves as the
/// popup's localization key. A new entry is one coin with weight 1.
/// </summary>
[System.Serializable]
public class DeathDropData
{
    public string dropID = PropData.PROP_ID_COIN;
    public int dropCount = 1;
    public int dropChance = 1;
    public string Name;
}
