using UnityEngine;
using SimpleJSON;

/// <summary>
/// Remote switches for one channel, read from the online parameter "Trigger" (a JSON array of
/// objects whose keys are these property names). Six promotion slots each carry a valid flag, an
/// app name, an icon URL with its version, a store URL and an analytics name. A new instance, used
/// as the built-in default, has no valid slot and accepts every version.
/// </summary>
public class CloudTriggerData
{
    public CloudTriggerData()
    {

    }

    /// <summary>
    /// The channel this entry is for, or GlobalPlatformUtil.channelALL for every channel.
    /// </summary>
    public string ChannelID { get; set; }

    /// <summary>
    /// Lowest and highest accepted version code; 0 leaves that end open.
    /// </summary>
    public int MinVersion { get; set; }
    public int MaxVersion { get; set; }

    public bool IsADValid1 { get; set; }
    public bool IsADValid2 { get; set; }
    public bool IsADValid3 { get; set; }
    public bool IsADValid4 { get; set; }
    public bool IsADValid5 { get; set; }
    public bool IsADValid6 { get; set; }

    public string ADName1 { get; set; }
    public string ADName2 { get; set; }
    public string ADName3 { get; set; }
    public string ADName4 { get; set; }
    public string ADName5 { get; set; }
    public string ADName6 { get; set; }

    public string ADIcon1 { get; set; }
    public string ADIcon2 { get; set; }
    public string ADIcon3 { get; set; }
    public string ADIcon4 { get; set; }
    public string ADIcon5 { get; set; }
    public string ADIcon6 { get; set; }

    public int ADIconVersion1 { get; set; }
    public int ADIconVersion2 { get; set; }
    public int ADIconVersion3 { get; set; }
    public int ADIconVersion4 { get; set; }
    public int ADIconVersion5 { get; set; }
    public int ADIconVersion6 { get; set; }

    public string ADUrl1 { get; set; }
    public string ADUrl2 { get; set; }
    public string ADUrl3 { get; set; }
    public string ADUrl4 { get; set; }
    public string ADUrl5 { get; set; }
    public string ADUrl6 { get; set; }

    public string ADSNName1 { get; set; }
    public string ADSNName2 { get; set; }
    public string ADSNName3 { get; set; }
    public string ADSNName4 { get; set; }
    public string ADSNName5 { get; set; }
    public string ADSNName6 { get; set; }

    /// <summary>
    /// True when versionCode lies between MinVersion and MaxVersion, an open end (0) accepting
    /// anything on that side. For example Min 3, Max 0 accepts 3 and later.
    /// </summary>
    public bool IsEnableVersion(int versionCode)
    {
        if (MinVersion != 0 && versionCode < MinVersion)
        {
            return false;
        }
        if (MaxVersion != 0 && versionCode > MaxVersion)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fills every property from the JSON object; a missing key reads as an empty string, 0 or false.
    /// </summary>
    public void ParseData(JSONNode node)
    {
        ChannelID = node["ChannelID"].Value;
        MinVersion = node["MinVersion"].AsInt;
        MaxVersion = node["MaxVersion"].AsInt;

        IsADValid1 = node["IsADValid1"].AsBool;
        IsADValid2 = node["IsADValid2"].AsBool;
        IsADValid3 = node["IsADValid3"].AsBool;
        IsADValid4 = node["IsADValid4"].AsBool;
        IsADValid5 = node["IsADValid5"].AsBool;
        IsADValid6 = node["IsADValid6"].AsBool;

        ADName1 = node["ADName1"].Value;
        ADName2 = node["ADName2"].Value;
        ADName3 = node["ADName3"].Value;
        ADName4 = node["ADName4"].Value;
        ADName5 = node["ADName5"].Value;
        ADName6 = node["ADName6"].Value;

        ADIcon1 = node["ADIcon1"].Value;
        ADIcon2 = node["ADIcon2"].Value;
        ADIcon3 = node["ADIcon3"].Value;
        ADIcon4 = node["ADIcon4"].Value;
        ADIcon5 = node["ADIcon5"].Value;
        ADIcon6 = node["ADIcon6"].Value;

        ADIconVersion1 = node["ADIconVersion1"].AsInt;
        ADIconVersion2 = node["ADIconVersion2"].AsInt;
        ADIconVersion3 = node["ADIconVersion3"].AsInt;
        ADIconVersion4 = node["ADIconVersion4"].AsInt;
        ADIconVersion5 = node["ADIconVersion5"].AsInt;
        ADIconVersion6 = node["ADIconVersion6"].AsInt;

        ADUrl1 = node["ADUrl1"].Value;
        ADUrl2 = node["ADUrl2"].Value;
        ADUrl3 = node["ADUrl3"].Value;
        ADUrl4 = node["ADUrl4"].Value;
        ADUrl5 = node["ADUrl5"].Value;
        ADUrl6 = node["ADUrl6"].Value;

        ADSNName1 = node["ADSNName1"].Value;
        ADSNName2 = node["ADSNName2"].Value;
        ADSNName3 = node["ADSNName3"].Value;
        ADSNName4 = node["ADSNName4"].Value;
        ADSNName5 = node["ADSNName5"].Value;
        ADSNName6 = node["ADSNName6"].Value;

        Debug.Log("云开关 " + ToString());
    }

    public override string ToString()
    {
        string s = "ChannelID=" + this.ChannelID + " MinVersion=" + this.MinVersion + " MaxVersion=" + this.MaxVersion +
            " IsADValid=" + this.IsADValid1 + "," + this.IsADValid2 + "," + this.IsADValid3 + "," +
            this.IsADValid4 + "," + this.IsADValid5 + "," + this.IsADValid6;

        return s;
    }
}
