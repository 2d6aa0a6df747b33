/*
 * Rating prompt: either button records an analytics event, increments RateTimes and hides the
 * panel through HideEnter; only the rate button also opens the store URL from GlobalSetting.
 */
using UnityEngine;

public class PanelRate : PanelBase
{
    public GameObject goBtnRate;
    public GameObject goBtnNoRate;

    void Start()
    {
        if (goBtnRate != null)
        {
            UIEventListener.Get(goBtnRate).onClick += OnBtnRateClick;
        }
        if (goBtnNoRate != null)
        {
            UIEventListener.Get(goBtnNoRate).onClick += OnBtnNoRateClick;
        }
    }

    void OnDestroy()
    {
        if (goBtnRate != null)
        {
            UIEventListener.Get(goBtnRate).onClick -= OnBtnRateClick;
        }
        if (goBtnNoRate != null)
        {
            UIEventListener.Get(goBtnNoRate).onClick -= OnBtnNoRateClick;
        }
    }

    void Update()
    {

    }

    public void OnBtnRateClick(GameObject go)
    {
        GlobalAnalyse.CountEventRate("评分弹窗 喜欢");

        // Any answer counts toward RateTimes, and PanelShop offers this prompt only while
        // RateTimes is below 1, so after one answer of either kind the shop no longer opens it.
        GlobalDataBase.Instance.CachedUserData.RateTimes++;
        GlobalPlatformUtil.Instance.Rate(GlobalSetting.Instance.GetRateURL());
        HideEnter();
    }

    public void OnBtnNoRateClick(GameObject go)
    {
        GlobalAnalyse.CountEventRate("评分弹窗 不喜欢");

        GlobalDataBase.Instance.CachedUserData.RateTimes++;
        HideEnter();
    }
}
