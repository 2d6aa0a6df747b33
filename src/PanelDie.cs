/*
 * The death screen. Each button that is assigned gets a click handler in Start, and the same
 * handler is removed in OnDestroy. Start also finds the player through the main camera's
 * CameraControl and listens for the fade mask's fade-out. When a fade-out finishes for the
 * PlayerDie reason, this panel is pushed onto the battle stack. Entering pauses the game and shows
 * the revive item count. Revive needs GlobalDataBase to allow it, then revives the player and
 * moves to the shop; Exit moves to skill upgrade.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class PanelDie : PanelBase
{
    public GameObject goBtnRevive;

    public UILabel reviveNumLabel;

    public GameObject goBtnExit;

    public GameObject goBtnRate;

    public GameObject goBtnShare;

    public GameObject goBtnRank;

    public GameObject goBtnAchievement;

    
    /// <summary>
    /// Found once in Start and used by the revive button.
    /// </summary>
    private GameObject goPlayer;
    private FPSPlayer fpsPlayer;


    void Start()
    {
        // Every button is optional; unassigned ones are simply skipped.
        if (goBtnRevive != null)
        {
            UIEventListener.Get(goBtnRevive).onClick += OnBtnReviveClick;
        }

        if (goBtnExit != null)
        {
            UIEventListener.Get(goBtnExit).onClick += OnBtnExitClick;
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

        // Depends on Camera.main having a CameraControl whose playerObj carries an FPSPlayer.
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();

        // This panel is what moves to the death screen once the death fade completes, so it must
        // have run Start before that fade.
        BattleUIController.Instance.panelStack.panelFadeMask.OnFadeOutDone += OnFadeOutDone;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        if (goBtnRevive != null)
        {
            UIEventListener.Get(goBtnRevive).onClick -= OnBtnReviveClick;
        }

        if (goBtnExit != null)
        {
            UIEventListener.Get(goBtnExit).onClick -= OnBtnExitClick;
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

        if (this.goBtnAchievement != null)
        {
            UIEventListener.Get(this.goBtnAchievement).onClick -= OnBtnAchievementClick;
        }
    }


    public override void OnPanelEnter()
    {
        Debug.Log("进入死亡页面");
        BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
        Refresh();
    }

    public override void OnPanelHide()
    {
    }

    private void Refresh()
    {
        if (reviveNumLabel != null)
        {
            // Read again on every entry, so the count reflects revives used earlier.
            reviveNumLabel.text = GlobalDataBase.Instance.QueryPropAmount(PropData.PROP_ID_REVIVE).ToString();
        }
    }

    void OnBtnReviveClick(GameObject go)
    {
        // When Revive returns false, nothing else happens and the player stays on this screen.
        if (!GlobalDataBase.Instance.Revive())
        {
            return;
        }

        Debug.Log("复活玩家");
        this.fpsPlayer.Revive();
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleShop);
    }

    void OnBtnExitClick(GameObject go)
    {
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleSkillUpgrade);
    }

    void OnBtnRateClick(GameObject go)
    {
        GlobalAnalyse.CountEventRate("死亡页面");
        // RateTimes is counted on each tap, before the platform rate page opens.
        GlobalDataBase.Instance.CachedUserData.RateTimes++;
        GlobalPlatformUtil.Instance.Rate(GlobalSetting.Instance.GetRateURL());
    }

    void OnBtnShareClick(GameObject go)
    {
        GlobalAnalyse.CountEventShare("死亡页面");
        GlobalPlatformUtil.Instance.Share(GlobalSetting.Instance.GetShareMsg());
    }

    void OnBtnRankClick(GameObject go)
    {
        Debug.Log("查看排行");
        // The score is saved first, so the leaderboard shows the latest value.
        GlobalGoogleGameUtil.Instance.SavePlayerScore();
        GlobalGoogleGameUtil.Instance.OpenRank();
    }

    void OnBtnAchievementClick(GameObject go)
    {
        Debug.Log("查看成就");
        GlobalGoogleGameUtil.Instance.SavePlayerScore();
        GlobalGoogleGameUtil.Instance.OpenAchievements();
    }

    private void OnFadeOutDone()
    {
        // The same mask also finishes fades for other reasons, such as PlayerWin or None; those
        // are ignored here.
        if (BattleUIController.Instance.panelStack.panelFadeMask.Reason != PanelFadeMask.FadeReason.PlayerDie)
        {
            return;
        }

        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleDie);
    }
}
