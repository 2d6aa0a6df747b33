/*
 * The level-clear reward screen. The caller stores the reward and day range through SetInfo, and
 * entering pauses the game and shows the reward. Pressing OK goes to the weekly dialogue if it is
 * pending. Otherwise it goes to the rank-upgrade panel when a record was broken and the rank icon
 * changed, or else to the shop.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class PanelPassReward : PanelBase
{
    public GameObject goBtnOK;
    public UILabel rewardLabel;

    public int RewardCount { get; set; }

    public bool BreakRecord { get; set; }

    public int DayFrom { get; set; }

    public int DayTo { get; set; }


    // Use this for initialization
    void Start()
    {
        if (goBtnOK != null)
        {
            UIEventListener.Get(goBtnOK).onClick += OnBtnOkClick;
        }
    }

    void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void OnPanelEnter()
    {
        Debug.Log("进入闯关成功奖励页面");
        BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
        Refresh();
    }

    public override void OnPanelHide()
    {
    }

    private void Refresh()
    {
        if (rewardLabel != null)
        {
            // A reward of 50 shows "+50".
            rewardLabel.text = "+" + RewardCount;
        }
    }

    /// <summary>
    /// Must be called before OnPanelEnter, since Refresh reads RewardCount when the panel enters.
    /// </summary>
    public void SetInfo(int reward, bool breakRecord, int from, int to)
    {
        RewardCount = reward;
        BreakRecord = breakRecord;
        DayFrom = from;
        DayTo = to;
    }

    void OnBtnOkClick(GameObject go)
    {
        // A pending weekly dialogue takes priority over rank upgrade and shop.
        if (GlobalSetting.Instance.IsWeekDialogueEnable)
        {
            BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleDialogue);
            return;
        }

        //检查rank是否变化
        string fromRank = GlobalSetting.GetRankIcon(DayFrom);
        string toRank = GlobalSetting.GetRankIcon(DayTo);
        // For example, if DayFrom and DayTo map to different rank icons and BreakRecord is true,
        // the rank-upgrade panel is shown; if the icons are the same, the shop is shown.
        if (BreakRecord && fromRank != toRank)
        {
            BattleUIController.Instance.BattleStack.panelRankUpgrade.SetInfo(DayFrom, DayTo);
            BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleRankUpgrade);
        }
        else
        {
            BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleShop);
        }

       
    }
}
