using UnityEngine;
using SimpleSQL;

/// <summary>
/// One row per skill per level: ID and Level form a composite primary key, so the same ID repeats
/// across levels.
/// </summary>
[System.Serializable]
public class SkillData
{
    /// <summary>
    /// IDs are sequential SKL strings; rows in the database must use exactly these values for
    /// lookups to match.
    /// </summary>
    public const string SKILL_Bullet_Storm = "SKL000001";//子弹风暴
    public const string SKILL_Magazine_Carrier = "SKL000002";//弹匣携带者
    public const string SKILL_Assault_Force = "SKL000003";//突击兵
    public const string SKILL_Calm_Hunter = "SKL000004";//冷静的猎人
    public const string SKILL_Medic_Expert = "SKL000005";//医疗专家
    public const string SKILL_Emergency_Station = "SKL000006";//紧急救援站
    public const string SKILL_Good_Health = "SKL000007";//强身篇
    public const string SKILL_Iron_Skin = "SKL000008";//铜头铁臂
    public const string SKILL_Soul_Guardian = "SKL000009";//灵魂守护
    public const string SKILL_Soul_Absorber = "SKL000010";//吸魂大魔王
    public const string SKILL_Cash_Printer = "SKL000011";//绿钞印刷机
    public const string SKILL_Merc_Force = "SKL000012";//技能专精
    public const string SKILL_Merc_Commando = "SKL000013";//撸管能手
    public const string SKILL_Merc_Leader = "SKL000014";//小队长
    public const string SKILL_Vampire_Spirit = "SKL000015";//吸血鬼精灵


    public SkillData()
    {

    }

    // Make this field as a primary key
    [PrimaryKey]
    public string ID { get; set; }

    [PrimaryKey]
    public int Level { get; set; }

    /// <summary>
    /// Soul is the cost in souls of reaching this level; Param1 to Param3 are
    /// skill-specific numbers whose meaning depends on the ID.
    /// </summary>
    public int Soul { get; set; }
    public string Name { get; set; }
    public string Dsp { get; set; }
    public int Param1 { get; set; }
    public int Param2 { get; set; }
    public int Param3 { get; set; }
    public string Icon { get; set; }

    public override string ToString()
    {
        string s = "ID=" + this.ID + " Level=" + this.Level + " Soul=" + this.Soul + " Name=" + this.Name + " Dsp=" + this.Dsp +
            " Param1=" + this.Param1 + " Param2=" + this.Param2 + " Param3=" + this.Param3 + " Icon=" + this.Icon;

        return s;
    }
}
