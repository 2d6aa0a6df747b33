/*
 * Drives the day cycle from WaveManager events: a starting wave shows and logs the current day,
 * and a finished wave pays diamonds, advances DayCount (wrapping into a new week after the last
 * wave), updates MaxDays and starts a win fade. When that fade ends, OnFadeOutDone passes the
 * reward and record data to the pass-reward page and pushes it on the battle stack.
 */
using UnityEngine;

public class PanelWave : PanelBase
{
    // 游戏对象
    public WidgetWave widgetWave;
    public WidgetCountDown widgetCountDown;
    [Tooltip("战斗结束后等待进入商店页的秒数(需注意设定值需比波次间隔等待时间要短).")]
    public float waveDoneHoldTime = 2;

    private WaveManager waveManager;
    private int currentTotalDays;
    private int nextTotalDays;
    private int diamondCount;
    private bool breakRecord;

    private GameObject goPlayer;
    private FPSPlayer fpsPlayer;

    void Start()
    {
        waveManager = FindObjectOfType<WaveManager>();
        waveManager.OnWaveEnter += OnWaveEnter;
        waveManager.OnWaveDone += OnWaveDone;

        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();

        BattleUIController.Instance.panelStack.panelFadeMask.OnFadeOutDone += OnFadeOutDone;
    }

    void OnDestroy()
    {
        waveManager.OnWaveEnter -= OnWaveEnter;
        waveManager.OnWaveDone -= OnWaveDone;
    }

    void Update()
    {

    }

    void OnWaveEnter(bool isDone)
    {
        int currentDay = GlobalDataBase.Instance.CachedUserData.DayCount;
        // A DayCount of 0 is promoted to 1 and saved, so day numbering starts at 1.
        if (currentDay == 0)
        {
            GlobalDataBase.Instance.CachedUserData.DayCount = 1;
            currentDay = GlobalDataBase.Instance.CachedUserData.DayCount;
        }
        widgetWave.ShowWaveNum(currentDay);
        Debug.Log("新的天数 " + currentDay);
        GlobalAnalyse.LevelBegin(currentDay.ToString());
    }

    void OnWaveDone(bool isDone)
    {
        int currentDay = GlobalDataBase.Instance.CachedUserData.DayCount;
        Debug.Log("完成当前天数 " + currentDay);
        GlobalAnalyse.LevelComplete(currentDay.ToString());

        // The reward is picked from the day within the current week, so it restarts at the low
        // tiers after a week wraps.
        diamondCount = QueryRewardDiamond(currentDay);
        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_DIAMOND, diamondCount);
        widgetWave.ShowWaveDone();

        currentTotalDays = GlobalDataBase.Instance.CachedUserData.MaxDays;

        // Example with 10 waves: day 4 moves to 5, while day 10 wraps to 1, WeekCount goes from 1
        // to 2 and the week dialogue flag is raised.
        int nextDay = currentDay;
        if (nextDay >= waveManager.waves.Length)
        {
            nextDay = 1;

            int weekCount = GlobalDataBase.Instance.CachedUserData.WeekCount;
            weekCount++;
            GlobalDataBase.Instance.CachedUserData.WeekCount = weekCount;
            Debug.Log("新的周目 " + weekCount);
            GlobalAnalyse.CountEventWeek(weekCount.ToString());
            GlobalSetting.Instance.IsWeekDialogueEnable = true;
        }
        else
        {
            nextDay++;
        }
        GlobalDataBase.Instance.CachedUserData.DayCount = nextDay;
        // Continuing that example, day 1 of week 2 gives 1 + (2 - 1) * 10 = 11 total days;
        // breakRecord is set only when this exceeds the stored MaxDays.
        nextTotalDays = nextDay + (GlobalDataBase.Instance.CachedUserData.WeekCount - 1) * waveManager.waves.Length;
        if (GlobalDataBase.Instance.CachedUserData.MaxDays < nextTotalDays)
        {
            GlobalDataBase.Instance.CachedUserData.MaxDays = nextTotalDays;
            breakRecord = true;
        }
        // The fade carries the PlayerWin reason that OnFadeOutDone checks before showing the
        // reward page.
        BattleUIController.Instance.panelStack.panelFadeMask.PlayerFadeOut(3f, PanelFadeMask.FadeReason.PlayerWin);
    }

    /// <summary>
    /// Tiers: day 1 gives 2, day 2 gives 5, days 3 to 5 give 8, 6 to 10 give 10, 11 to 15 give 12,
    /// 16 to 20 give 16, and later days give 18; zero or negative days fall in the first tier.
    /// </summary>
    int QueryRewardDiamond(int days)
    {
        int rewardDiamond = 1;
        if (days <= 1)
        {
            rewardDiamond = 2;
        }
        else if (days <= 2)
        {
            rewardDiamond = 5;
        }
        else if (days <= 5)
        {
            rewardDiamond = 8;
        }
        else if (days <= 10)
        {
            rewardDiamond = 10;
        }
        else if (days <= 15)
        {
            rewardDiamond = 12;
        }
        else if (days <= 20)
        {
            rewardDiamond = 16;
        }
        else
        {
            rewardDiamond = 18;
        }
        return rewardDiamond;
    }

    void OnFadeOutDone()
    {
        // Other fade reasons are ignored, so only the fade started in OnWaveDone leads to the
        // reward page.
        if (BattleUIController.Instance.panelStack.panelFadeMask.Reason != PanelFadeMask.FadeReason.PlayerWin)
        {
            return;
        }
        widgetWave.HideWaveDone();
        int lastDays = GlobalDataBase.Instance.CachedUserData.MaxDays;
        int currentDays = lastDays - 1;
        BattleUIController.Instance.BattleStack.panelPassReward.SetInfo(diamondCount, breakRecord, currentDays, lastDays);
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattlePassReward);
    }
}
