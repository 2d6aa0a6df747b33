/*
 * Dialog that offers a diamond reward for opening an install link. ShowDialog and the close button
 * show and hide goWidgetRoot. The OK button counts the tap, opens adUrl, adds rewardAmount
 * diamonds, shows a toast with that amount on the login stack, and closes the dialog.
 */
using UnityEngine;

public class WidgetADDialog : WidgetBase
{
    public UILabel rewardAmountLabel;
    public GameObject closeBtn;
    public GameObject okBtn;
    public string adUrl = "https://play.google.com/store/apps/details?id=com.sellevex.gunwar";

    public int rewardAmount = 100;

    void Start()
    {
        rewardAmountLabel.text = "x" + rewardAmount;

        // onClick is assigned rather than added, so it replaces any handler already on these
        // buttons.
        if (closeBtn != null)
        {
            UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        }
        if (okBtn != null)
        {
            UIEventListener.Get(okBtn).onClick = OnOkBtnClick;
        }
    }

	void Update () 
    {
	
	}

    public void ShowDialog()
    {
        Debug.Log("显示安装广告！");
        if (goWidgetRoot != null)
        {
            goWidgetRoot.SetActive(true);
        }
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Debug.Log("关闭安装广告！");
        if (goWidgetRoot != null)
        {
            goWidgetRoot.SetActive(false);
        }
    }

    private void OnOkBtnClick(GameObject go)
    {
        Debug.Log("点击安装广告！");
        // The diamonds are granted on the tap itself, regardless of what the opened page does.
        GlobalDataBase.Instance.CachedUserData.ADTimes++;

        Application.OpenURL(adUrl);

        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_DIAMOND, rewardAmount);
        LoginUIController.Instance.LoginStack.ShowDialog(PanelStack.LoginToast, TostData.Create(PropData.PROP_ID_DIAMOND, rewardAmount));

        if (goWidgetRoot != null)
        {
            goWidgetRoot.SetActive(false);
        }
    }
}
