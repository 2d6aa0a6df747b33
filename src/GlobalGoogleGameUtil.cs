using UnityEngine;

/// <summary>
/// Leaderboard and achievements through the platform's game service (Social). The first instance
/// to wake becomes Instance.
/// </summary>
public class GlobalGoogleGameUtil : MonoBehaviour
{
    // 排行榜ID，在场景中设置
    public string leaderboardId = "YOUR_LEADERBOARD_ID";

    private static GlobalGoogleGameUtil _instance = null;
    public static GlobalGoogleGameUtil Instance
    {
        get { return GlobalGoogleGameUtil._instance; }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalGoogleGameUtil");
            return;
        }

        Debug.Log("实例化 GlobalGoogleGameUtil");
        _instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Reports the best day reached as the leaderboard score.
    /// </summary>
    public void SavePlayerScore()
    {
        long score = GlobalDataBase.Instance.CachedUserData.MaxDays;
        Debug.Log("上传分数:" + score);
        Social.ReportScore(score, leaderboardId, OnReportScore);
    }

    private void OnReportScore(bool success)
    {
        Debug.Log("上传分数结果:" + success);
    }

    public void OpenRank()
    {
        Debug.Log("打开排行榜");
        Social.ShowLeaderboardUI();
    }

    public void OpenAchievements()
    {
        Debug.Log("打开成就");
        Social.ShowAchievementsUI();
    }
}
