/*
 * Wraps the analytics SDK's static calls for the rest of the game. On Start it initializes the
 * agent with a fixed app ID and channel, then requests the cloud parameters, reads the account ID
 * and raises OnAnalyseChanged. When the parameter callback arrives, the Trigger parameter is
 * handed to GlobalCloud.SaveTrigger as JSON text. The static helpers need no instance and forward
 * level, account, payment and click events straight to the SDK, and OnApplicationQuit tells the
 * agent the process is ending.
 */
using UnityEngine;

public class GlobalAnalyse : MonoBehaviour
{
    public delegate void AnalyseChangeDelegate();
    /// <summary>
    /// Raised from UpdateParams after AccountID is refreshed; it is null when nobody has
    /// subscribed, which ChangeAnalyes checks before invoking.
    /// </summary>
    public AnalyseChangeDelegate OnAnalyseChanged;

    private static GlobalAnalyse _instance = null;
    public static GlobalAnalyse Instance
    {
        get { return GlobalAnalyse._instance; }
    }

    private void Awake()
    {
        // The first instance to wake becomes Instance; a later one only logs and stays alive,
        // while Instance keeps pointing at the first.
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalAnalyse");
            return;
        }

        Debug.Log("实例化 GlobalAnalyse");
        _instance = this;
    }

    private string accountID = string.Empty;
    public string AccountID
    {
        get
        {
            return accountID;
        }
        set
        {
            accountID = value;
        }
    }

    private void Start()
    {
        Debug.Log("初始化统计！");
        LoadAnalyse();
    }
    void Update()
    {

    }

    private void LoadAnalyse()
    {
        DCAgent.setDebugMode(false);
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "googleplay");

        //首次更新
        UpdateParams();
    }

    private void UpdateParams()
    {
        Debug.Log("更新云参数+");
        //更新参数回调
        DCConfigParams.setUpdateCallBack("Prefab_GlobalComponent", "UpdateDataEyeKeys");
        //更新参数
        DCConfigParams.update();
        Debug.Log("更新云参数-");

        // Listeners are notified here, right after update() is requested and not from
        // UpdateDataEyeKeys, so they can rely on the account ID but not on the new Trigger data.
        AccountID = DCAccount.getAccountId();
        //通知相关数据变化
        ChangeAnalyes();
    }
    public void UpdateDataEyeKeys()
    {
        Debug.Log("云参数更新完成！");
        //以 Json 格式存储开关数据
        string content = DCConfigParams.getParameterString("Trigger", string.Empty);
        // GlobalCloud must already be awake when this callback arrives, since Instance is used
        // without a null check.
        GlobalCloud.Instance.SaveTrigger(content);
    }

    private void ChangeAnalyes()
    {
        if (OnAnalyseChanged != null)
        {
            OnAnalyseChanged();
        }
    }
    #region ==========外部使用============
    public static void LevelBegin(string levelID)
    {
        DCLevels.begin(levelID);
    }
    public static void LevelComplete(string levelID)
    {
        DCLevels.complete(levelID);
    }
    public static void LevelFail(string levelID, string failPoint)
    {
        DCLevels.fail(levelID, failPoint);
    }

    public static void SetUserLevel(int userLevel)
    {
        DCAccount.setLevel(userLevel);
    }

    public static void Pay(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType, int gainCoin)
    {
        // currencyAmount is divided by 100 before reporting, so callers pass minor units: 499 is
        // reported as 4.99.
        DCVirtualCurrency.paymentSuccess(orderId, iapId, currencyAmount/100d, currencyType, paymentType);
    }

    public static void AddTag(string tag, string subTag)
    {
        DCAccount.addTag(tag, subTag);
    }

    public static void CountEvent(string eventId, string label)
    {
        Debug.Log("统计:" + eventId + " " + label);
        DCEvent.onEvent(eventId, label);
    }

    public static void CountEventRate(string from)
    {
        string eventID = "点击评分";
        // Only the log line includes the rate URL; the event itself carries just the source label
        // passed in.
        Debug.Log("统计:" + eventID + " " + from + " " + GlobalSetting.Instance.GetRateURL());
        DCEvent.onEvent(eventID, from);
    }

    public static void CountEventShare(string from)
    {
        string eventID = "点击分享";
        Debug.Log("统计:" + eventID + " " + from);
        DCEvent.onEvent(eventID, from);
    }

    public static void CountEventRecmd(string from)
    {
        string eventID = "点击内推广告";
        Debug.Log("统计:" + eventID + " " + from);
        DCEvent.onEvent(eventID, from);
    }

    public static void CountEventAD(string from)
    {
        string eventID = "点击广告按钮";
        Debug.Log("统计:" + eventID + " " + from);
        DCEvent.onEvent(eventID, from);
    }

    public static void CountEventWeek(string week)
    {
        string eventID = "周目";
        Debug.Log("统计:" + eventID + " " + week);
        DCEvent.onEvent(eventID, week);
    }
    #endregion

    void OnApplicationQuit()
    {
        // Tells the agent the app is exiting so it can finish its session on quit.
        DCAgent.onKillProcessOrExit();
    }
}
