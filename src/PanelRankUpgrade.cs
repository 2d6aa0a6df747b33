/*
 * Rank-up notice shown during battle: SetInfo stores the day range before entry, entering pauses
 * the battle and sets the rank sprite from DayTo, and OK moves the battle stack on to the shop
 * page.
 */
using UnityEngine;

public class PanelRankUpgrade : PanelBase
{
    // 游戏对象
    public UISprite rankSprite;
    public GameObject goBtnOK;

    public int DayFrom { get; set; }
    public int DayTo { get; set; }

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

    void Update()
    {

    }

    public override void OnPanelEnter()
    {
        Debug.Log("进入升级提示页面");
        BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
        Refresh();
    }

    public override void OnPanelHide()
    {

    }

    /// <summary>
    /// Call this before the panel is entered, since Refresh reads DayTo only inside OnPanelEnter.
    /// </summary>
    public void SetInfo(int from, int to)
    {
        DayFrom = from;
        DayTo = to;
    }

    void Refresh()
    {
        if (rankSprite != null)
        {
            rankSprite.spriteName = GlobalSetting.GetRankIcon(DayTo);
        }
    }

    void OnBtnOkClick(GameObject go)
    {
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleShop);
    }
}
