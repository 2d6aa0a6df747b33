/*
 * On entering, pauses the battle and plays at most one of three dialogues, chosen by priority:
 * first boot, then death boot, then the weekly dialogue. The first two continue into the day
 * through the battle logic. The weekly one loads the login scene instead. The ad banner is
 * refreshed in every case.
 */
using UnityEngine;

public class PanelDialogue : PanelBase
{
    public WidgetDialogue dialogue1;
    public WidgetDialogue dialogue2;
    public WidgetDialogue dialogue3;
    

    // Use this for initialization
    void Start()
    {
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
        Debug.Log("进入对话页面");
        base.OnPanelEnter();

        BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();

        // IsFirstBoot is not cleared here, so while it stays set the first dialogue wins every
        // time.
        if (GlobalDataBase.Instance.CachedUserData.IsFirstBoot)
        {
            this.dialogue1.StartPlay();
            this.dialogue1.OnBtnContinueClicked = OnContinue;
        }
        else if (GlobalDataBase.Instance.CachedUserData.IsDeathBoot)
        {
            // Cleared before playing, so this dialogue is shown once per flagged death.
            GlobalDataBase.Instance.CachedUserData.IsDeathBoot = false;

            this.dialogue2.StartPlay();
            this.dialogue2.OnBtnContinueClicked = OnContinue;
        }
        else if (GlobalSetting.Instance.IsWeekDialogueEnable)
        {
            // Cleared here; PanelPassReward checks the same flag to route to this panel.
            GlobalSetting.Instance.IsWeekDialogueEnable = false;

            this.dialogue3.StartPlay();
            this.dialogue3.OnBtnContinueClicked = OnWeekDone;
        }


        GlobalGoogleAds.Instance.RefreshBanner();

    }

    public override void OnPanelHide()
    {
        base.OnPanelHide();
    }

    private void OnContinue()
    {
        BattleUIController.Instance.BattleStack.panelBattleComLogic.EnterDay();
    }

    private void OnWeekDone()
    {
        GlobalSetting.Instance.LoadSceneLogin(true);
    }
}
