/*
 * Builds toast messages that announce a gained prop.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TostData
{

    static Dictionary<string, int> dicPropType = new Dictionary<string, int>() {
		{PropData.PROP_ID_COIN,0},
	};

    public TostData()
    {

    }

    //Icon
    public string Icon { get; set; }
    //new
    public string Title1 { get; set; }
    //+10
    public string Title2 { get; set; }
    //消息
    public string Msg { get; set; }


    public override string ToString()
    {
        string s = "Icon=" + this.Icon + " Title1=" + this.Title1 + " Title2=" + this.Title2 +
            " Msg=" + this.Msg;

        return s;
    }

    /// <summary>
    /// Title1 is set only for the coin and diamond IDs. Any other ID is logged and leaves Title1
    /// null. Icon always receives the prop ID itself, and Title2 the signed count. For example,
    /// Create(PROP_ID_COIN, 10) yields the localized "Coin", Icon "MNY000001" and Title2 "+10".
    /// </summary>
    public static TostData Create(string propID, int count)
    {
        TostData data = new TostData();
        switch (propID)
        {
            case PropData.PROP_ID_COIN:
                data.Title1 = Localization.Get("Coin");
                break;
            case PropData.PROP_ID_DIAMOND:
                data.Title1 = Localization.Get("Diamond");
                break;
            default:
                Debug.Log("未知道具=" + propID);
                break;
        }
        data.Icon = propID;
        data.Title2 = "+" + count;

        return data;
    }
}
