/*
 * Picks one drop entry at random, weighted by each entry's dropChance, and fills in its display
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetDeathDrop : WidgetBase 
{
	public List<DeathDropData> dropProps = new List<DeathDropData>();
	private int totalChance;
	
	private void Awake( ) 
	{
	}
	
	private void Start( ) 
	{
		totalChance = 0;
		foreach(DeathDropData dropdata in dropProps)
		{
			totalChance += dropdata.dropChance;
		}
	}
	
	private void Update( ) 
	{
	}
	
	public DeathDropData QueryDropData() 
	{
        if (totalChance == 0)
        {
            Debug.Log("未找到掉落设定错误！1");
            return null;
        }
        // With chances 10, 30 and 60, the roll is 0–99. A roll of 25 leaves 15 after the first
        // entry and goes below zero on the second, which is picked.
        int rd = Random.Range(0, totalChance);
        DeathDropData dropData = null;
        for (int i = 0; i < dropProps.Count; i++)
        {
            rd -= dropProps[i].dropChance;
            if (rd < 0)
            {
                dropData = dropProps[i];
                break;
            }
        }
        if(dropData == null)
        {
            Debug.Log("未找到掉落设定错误！2");
            return null;
        }
        // The name is written onto the list entry itself, so it persists between calls.
        dropData.Name = GlobalDataBase.Instance.QueryNameInRO(dropData.dropID);
        return dropData;
	}
}
