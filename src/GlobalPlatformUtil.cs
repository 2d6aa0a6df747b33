using UnityEngine;

/// <summary>
/// Platform settings and services: channel, version, store page, links and sharing. The first
/// instance to wake becomes Instance.
/// </summary>
public class GlobalPlatformUtil : MonoBehaviour
{
    /// <summary>
    /// Cloud switch entries under this channel ID apply to every channel.
    /// </summary>
    public const string channelALL = "ALL";

    // 渠道号，版本号，在场景中设置
    public string channelId = "googleplay";
    public int versionCode = 1;

    private const string shareTitle = "Share";

    private static GlobalPlatformUtil _instance = null;
    public static GlobalPlatformUtil Instance
    {
        get { return GlobalPlatformUtil._instance; }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalPlatformUtil");
            return;
        }

        Debug.Log("实例化 GlobalPlatformUtil");
        _instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public string GetChannelId()
    {
        return channelId;
    }

    public int GetVersionCode()
    {
        return versionCode;
    }

    public string GetVersionName()
    {
        return Application.version;
    }

    /// <summary>
    /// Opens the store page to rate the game.
    /// </summary>
    public void Rate(string url)
    {
        Debug.Log("评分:" + url);
        Application.OpenURL(url);
    }

    public void OpenUrl(string url)
    {
        Debug.Log("打开链接:" + url);
        Application.OpenURL(url);
    }

    /// <summary>
    /// Hands the text to the device's share sheet through a plain-text send intent.
    /// </summary>
    public void Share(string text)
    {
        Debug.Log("分享:" + text);
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call("setAction", "android.intent.action.SEND");
        intent.Call("setType", "text/plain");
        intent.Call("putExtra", "android.intent.extra.TEXT", text);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, shareTitle);

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", chooser);
    }
}
