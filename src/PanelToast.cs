/*
 * Shows a toast: on entry it reads PanelData as TostData, fills the icon and both title labels,
 * and replays the tween from its start so each toast animates afresh.
 */
using UnityEngine;

public class PanelToast : PanelBase
{
    public UITweener tweener;
    public UISprite tostIcon;
    public UILabel tostLabelTitle1;
    public UILabel tostLabelTitle2;
    public UILabel tostLabelMsg;
    void Start()
    {
    }

    void OnDestroy()
    {
    }

    void Update()
    {

    }

    public override void OnPanelEnter()
    {
        TostData tostData = PanelData as TostData;

        tostIcon.spriteName = tostData.Icon;
        tostLabelTitle1.text = tostData.Title1;
        tostLabelTitle2.text = tostData.Title2;

        tweener.ResetToBeginning();
        tweener.PlayForward();
    }
}
