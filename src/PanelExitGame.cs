/*
 * Exit confirmation page: entering it pauses the battle only when a battle scene is loaded and
 * refreshes the banner ad, and its buttons either quit the application or return to the previous
 * page through GlobalSetting.
 */
using UnityEngine;

public class PanelExitGame : PanelBase
{
    // 游戏对象
    public GameObject goBtnExit;
    public GameObject goBtnBack;

    void Start()
    {
        if (goBtnExit != null)
        {
            UIEventListener.Get(goBtnExit).onClick += OnBtnExitClick;
        }
        if (goBtnBack != null)
        {
            UIEventListener.Get(goBtnBack).onClick += OnBtnBackClick;
        }
    }

    /// <summary>
    /// Removes the same handlers added in Start so the button listeners drop their references to
    /// this panel.
    /// </summary>
    void OnDestroy()
    {
        if (goBtnExit != null)
        {
            UIEventListener.Get(goBtnExit).onClick -= OnBtnExitClick;
        }
        if (goBtnBack != null)
        {
            UIEventListener.Get(goBtnBack).onClick -= OnBtnBackClick;
        }
    }

    void Update()
    {

    }

    public override void OnPanelEnter()
    {
        Debug.Log("进入游戏退出页面");
        if (GlobalSetting.Instance.IsInBattleScene())
        {
            BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
        }
        GlobalGoogleAds.Instance.RefreshBanner();
    }

    public override void OnPanelHide()
    {

    }

    void OnBtnExitClick(GameObject go)
    {
        Application.Quit();
    }

    void OnBtnBackClick(GameObject go)
    {
        GlobalSetting.Instance.BackPrevPanel();
    }
}
