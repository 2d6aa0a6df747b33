/*
 * Holds the per-channel trigger settings that arrive from the cloud parameters as a JSON array,
 * and picks the one that applies to this build. SaveTrigger replaces the whole table and raises
 * OnTriggerChanged. GetDefaultTriggerData looks up the current channel, then the channel-wide
 * entry, then falls back to a built-in default, and records in IsNetTriggerData whether the result
 * came from the cloud.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class GlobalCloud : MonoBehaviour
{
    public delegate void ChangeDelegate();
    public ChangeDelegate OnTriggerChanged;
    public ChangeDelegate OnRedeemChanged;

    private static GlobalCloud _instance = null;
    public static GlobalCloud Instance
    {
        get { return GlobalCloud._instance; }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalCloud");
            return;
        }

        Debug.Log("实例化 GlobalCloud");
        _instance = this;
    }

    private Dictionary<string, CloudTriggerData> triggerDatas = new Dictionary<string, CloudTriggerData>();

    public Dictionary<string, CloudTriggerData> TriggerDatas
    {
        get
        {
            return triggerDatas;
        }
    }

    private CloudTriggerData defaultTrigger = new CloudTriggerData();

    /// <summary>
    /// Only meaningful after GetDefaultTriggerData, which rewrites it on every call.
    /// </summary>
    public bool IsNetTriggerData
    {
        get;
        set;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public CloudTriggerData GetDefaultTriggerData()
    {

        CloudTriggerData triggerData = null;
        IsNetTriggerData = true;
        // Lookup order: the exact channel ID first, then the GlobalPlatformUtil.channelALL entry;
        // with neither present the built-in default is used and the flag is cleared.
        if (!TriggerDatas.TryGetValue(GlobalPlatformUtil.Instance.GetChannelId(), out triggerData))
        {
            if (!TriggerDatas.TryGetValue(GlobalPlatformUtil.channelALL, out triggerData))
            {
                IsNetTriggerData = false;
                triggerData = defaultTrigger;
            }
        }

        // A cloud entry whose version check fails for this build's version code is swapped for the
        // default, even when its channel matched.
        if (!triggerData.IsEnableVersion(GlobalPlatformUtil.Instance.GetVersionCode()))
        {
            IsNetTriggerData = false;
            triggerData = defaultTrigger;
        }

        return triggerData;
    }

    //保存开关
    public void SaveTrigger(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        JSONNode _jsonClass = JSON.Parse(content);

        if (_jsonClass == null)
        {
            Debug.Log("云开关解析失败！");
            return;
        }
        // Clearing happens only after a successful parse, so empty or unparsable content keeps the
        // old table.
        TriggerDatas.Clear();

        JSONArray list = _jsonClass.AsArray;
        for (int i = 0; i < list.Count; i++)
        {
            CloudTriggerData cloud = new CloudTriggerData();
            cloud.ParseData(list[i]);
            // Dictionary.Add throws on a repeated ChannelID, which stops the loop with only the
            // earlier entries stored and skips OnTriggerChanged.
            TriggerDatas.Add(cloud.ChannelID, cloud);
        }

        if (OnTriggerChanged != null)
        {
            OnTriggerChanged();
        }
    }
}
