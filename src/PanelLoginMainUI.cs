/*
 * Drives the login screen's main menu. Start wires each assigned button to its handler and
 * subscribes to GlobalDataBase option changes; OnDestroy removes exactly the same handlers, so
 * adding a button means touching both. Entering the panel refreshes the login info, sound toggle
 * and version label, refreshes the banner ad and may show the one-time install ad dialog. Buttons
 * record analytics events through GlobalAnalyse and hand off to the platform, Google game services
 * or the login panel stack.
 */
using UnityEngine;

public class PanelLoginMainUI : PanelBase
{
    public GameObject goBtnSound;
    public GameObject goBtnRate;
    public GameObject goBtnShare;
    public GameObject goBtnRank;
    public GameObject goBtnAchievement;
    public WidgetLoginInfo widgetLoginInfo;

    public GameObject goBtnStartGame;
    public GameObject goBtnMoreGames;
    public UILabel versionLabel;

    private void Start()
    {
        if (goBtnSound != null)
        {
            UIEventListener.Get(goBtnSound).onClick += OnBtnSoundClick;
        }

        if (goBtnRate != null)
        {
            UIEventListener.Get(goBtnRate).onClick += OnBtnRateClick;
        }
        if (goBtnShare != null)
        {
            UIEventListener.Get(goBtnShare).onClick += OnBtnShareClick;
        }
        if (goBtnRank != null)
        {
            UIEventListener.Get(goBtnRank).onClick += OnBtnRankClick;
        }
        if (goBtnAchievement != null)
        {
            UIEventListener.Get(goBtnAchievement).onClick += OnBtnAchievementClick;
        }

        if (goBtnStartGame != null)
        {
            UIEventListener.Get(goBtnStartGame).onClick += OnBtnStartGameClick;
        }
        if (goBtnMoreGames != null)
        {
            UIEventListener.Get(goBtnMoreGames).onClick += OnBtnMoreGamesClick;
        }

        // GlobalDataBase.Instance must exist before this panel starts. The matching removal in
        // OnDestroy keeps the singleton from calling back into a destroyed panel.
        GlobalDataBase.Instance.OnOptionChanged += OnOptionChanged;
    }

    private void OnDestroy()
    {
        if (goBtnSound != null)
        {
            UIEventListener.Get(goBtnSound).onClick -= OnBtnSoundClick;
        }

        if (goBtnRate != null)
        {
            UIEventListener.Get(goBtnRate).onClick -= OnBtnRateClick;
        }
        if (goBtnShare != null)
        {
            UIEventListener.Get(goBtnShare).onClick -= OnBtnShareClick;
        }
        if (goBtnRank != null)
        {
            UIEventListener.Get(goBtnRank).onClick -= OnBtnRankClick;
        }
        if (goBtnAchievement != null)
        {
            UIEventListener.Get(goBtnAchievement).onClick -= OnBtnAchievementClick;
        }

        if (goBtnStartGame != null)
        {
            UIEventListener.Get(goBtnStartGame).onClick -= OnBtnStartGameClick;
        }
        if (goBtnMoreGames != null)
        {
            UIEventListener.Get(goBtnMoreGames).onClick -= OnBtnMoreGamesClick;
        }
        // GlobalDataBase.Instance must still exist at destroy time, since it is used here without
        // a null check.
        GlobalDataBase.Instance.OnOptionChanged -= OnOptionChanged;
    }

    void Update()
    {

    }

    //进入该面板时
    public override void OnPanelEnter()
    {
        Debug.Log("进入登录页面");

        // The panel's own widgets are refreshed before the banner ad and the install ad check run.
        Refresh();
        //同时初始化广告
        GlobalGoogleAds.Instance.RefreshBanner();

        ShowInstallAD();
    }

    public void Refresh()
    {
        widgetLoginInfo.Refresh();
        // Called directly so the toggle and the audio pause match the saved option even when no
        // change event has fired yet.
        OnOptionChanged();
        if (versionLabel != null)
        {
            // For example, a version name of 1.2.0 is shown as v1.2.0.
            versionLabel.text = "v" + GlobalPlatformUtil.Instance.GetVersionName();
        }
    }

    private void ShowInstallAD()
    {
        // The install ad is skipped on first boot and whenever ADTimes is already 1 or more.
        if (GlobalDataBase.Instance.CachedUserData.ADTimes >= 1 || GlobalDataBase.Instance.CachedUserData.IsFirstBoot)
        {
            return;
        }
        if (!GlobalSetting.Instance.IsInstallADEnable)
        {
            return;
        }
        //关闭功能
        GlobalSetting.Instance.IsInstallADEnable = false;
        // The flag was cleared on the line above, so later entries to this panel return early and
        // the dialog shows at most once while the flag stays false.
        LoginUIController.Instance.widgetADDialog.ShowDialog();
    }

    private void OnBtnSoundClick(GameObject go)
    {
        bool isOnSound = GlobalDataBase.Instance.CachedUserData.IsSoundOn;
        GlobalDataBase.Instance.CachedUserData.IsSoundOn = !isOnSound;
        // This handler only flips the stored flag and calls ChangeOption; the toggle and
        // AudioListener are set in OnOptionChanged, not here.
        GlobalDataBase.Instance.ChangeOption();
    }

    //数据改变更新
    private void OnOptionChanged()
    {
        if (goBtnSound != null)
        {
            // AudioListener.pause mutes all game audio, not just this screen; goBtnSound must
            // carry a UIToggle, or GetComponent returns null here.
            if (GlobalDataBase.Instance.CachedUserData.IsSoundOn)
            {
                AudioListener.pause = false;
                goBtnSound.GetComponent<UIToggle>().value = true;
            }
            else
            {
                AudioListener.pause = true;
                goBtnSound.GetComponent<UIToggle>().value = false;
            }
        }
    }

    private void OnBtnRateClick(GameObject go)
    {
        GlobalAnalyse.CountEventRate("登录页面");
        // RateTimes goes up before the rate URL is opened, so it counts clicks rather than
        // completed ratings.
        GlobalDataBase.Instance.CachedUserData.RateTimes++;
        GlobalPlatformUtil.Instance.Rate(GlobalSetting.Instance.GetRateURL());
    }

    private void OnBtnShareClick(GameObject go)
    {
        GlobalAnalyse.CountEventShare("登录页面");
        GlobalPlatformUtil.Instance.Share(GlobalSetting.Instance.GetShareMsg());
    }

    private void OnBtnRankClick(GameObject go)
    {
        Debug.Log("查看排行");
        // The player score is submitted before the leaderboard opens; the achievement button below
        // uses the same order.
        GlobalGoogleGameUtil.Instance.SavePlayerScore();
        GlobalGoogleGameUtil.Instance.OpenRank();
    }

    private void OnBtnAchievementClick(GameObject go)
    {
        Debug.Log("查看成就");
        GlobalGoogleGameUtil.Instance.SavePlayerScore();
        GlobalGoogleGameUtil.Instance.OpenAchievements();

    }

    private void OnBtnStartGameClick(GameObject go)
    {
        // The Start button opens the shop panel through the stack rather than loading a scene
        // directly.
        LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginShop);
    }

    private void OnBtnMoreGamesClick(GameObject go)
    {

    }
}
