using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Banner, interstitial and rewarded video through Google Mobile Ads. The first instance to wake
/// becomes Instance. A watched video grants RewardInfo; an interstitial shown at a scene change
/// earns a diamond reward that the next scene's entry grants.
/// </summary>
public class GlobalGoogleAds : MonoBehaviour
{
    public delegate void VideoChangeDelegate();
    public VideoChangeDelegate OnVideoChanged;

    private static GlobalGoogleAds _instance = null;
    public static GlobalGoogleAds Instance
    {
        get { return GlobalGoogleAds._instance; }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalGoogleAds");
            return;
        }

        Debug.Log("实例化 GlobalGoogleAds");
        _instance = this;
    }

    // 测试模式使用测试广告位，由 GlobalSetting 控制
    public bool isAdsTestMode
    {
        get { return GlobalSetting.Instance.isAdsTestMode; }
    }

    // 正式广告位
    public string bannerUnitId = "YOUR_BANNER_UNIT_ID";
    public string interstitialUnitId = "YOUR_INTERSTITIAL_UNIT_ID";
    public string videoUnitId = "YOUR_VIDEO_UNIT_ID";

    // 测试广告位
    private const string testBannerUnitId = "ca-app-pub-3940256099942544/6300978111";
    private const string testInterstitialUnitId = "ca-app-pub-3940256099942544/1033173712";
    private const string testVideoUnitId = "ca-app-pub-3940256099942544/5224354917";

    /// <summary>
    /// Diamonds earned by an interstitial shown at a scene change.
    /// </summary>
    public int interstitialRewardDiamond = 10;

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardVideo;

    /// <summary>
    /// What the playing video grants when it is watched to the end. Set by the caller after
    /// ShowVideo returns true; cleared when granted.
    /// </summary>
    public ShopItemData RewardInfo
    {
        get;
        set;
    }

    /// <summary>
    /// True from a scene change's interstitial until ShowIntersititialReward grants it.
    /// </summary>
    public bool HasInterstitialReward
    {
        get;
        private set;
    }

    void Start()
    {
        if (_instance != this)
        {
            return;
        }

        Debug.Log("初始化广告！");
        rewardVideo = RewardBasedVideoAd.Instance;
        rewardVideo.OnAdLoaded += HandleVideoLoaded;
        rewardVideo.OnAdRewarded += HandleVideoRewarded;
        rewardVideo.OnAdClosed += HandleVideoClosed;

        RequestInterstitial();
        RequestVideo();
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        // The video is the SDK's single instance and outlives this component.
        if (rewardVideo != null)
        {
            rewardVideo.OnAdLoaded -= HandleVideoLoaded;
            rewardVideo.OnAdRewarded -= HandleVideoRewarded;
            rewardVideo.OnAdClosed -= HandleVideoClosed;
        }
    }

    private AdRequest CreateRequest()
    {
        return new AdRequest.Builder().Build();
    }

    #region ==========横幅============
    /// <summary>
    /// Shows the banner at the bottom, loading a fresh one each time a panel enters.
    /// </summary>
    public void RefreshBanner()
    {
        Debug.Log("刷新横幅广告");
        if (bannerView == null)
        {
            string unitId = isAdsTestMode ? testBannerUnitId : bannerUnitId;
            bannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Bottom);
        }
        bannerView.LoadAd(CreateRequest());
        bannerView.Show();
    }
    #endregion

    #region ==========插屏============
    private void RequestInterstitial()
    {
        // An interstitial is shown only once, so each show is followed by a new one.
        if (interstitial != null)
        {
            interstitial.OnAdClosed -= HandleInterstitialClosed;
            interstitial.Destroy();
        }
        string unitId = isAdsTestMode ? testInterstitialUnitId : interstitialUnitId;
        interstitial = new InterstitialAd(unitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(CreateRequest());
    }

    private bool ShowInterstitial()
    {
        if (interstitial == null || !interstitial.IsLoaded())
        {
            Debug.Log("插屏广告未准备好");
            return false;
        }
        interstitial.Show();
        return true;
    }

    /// <summary>
    /// Interstitial at a scene change. The reward is earned as it starts, since the ad closes
    /// over the next scene; that scene's entry grants it.
    /// </summary>
    public void ShowInterstitialScene()
    {
        Debug.Log("显示场景插屏广告");
        if (ShowInterstitial())
        {
            HasInterstitialReward = true;
        }
    }

    /// <summary>
    /// Interstitial on a panel, without a reward.
    /// </summary>
    public void ShowInterstitialPage()
    {
        Debug.Log("显示页面插屏广告");
        ShowInterstitial();
    }

    /// <summary>
    /// Grants the diamonds a scene change's interstitial earned, with a toast, and clears them.
    /// </summary>
    public void ShowIntersititialReward()
    {
        if (!HasInterstitialReward)
        {
            return;
        }
        HasInterstitialReward = false;
        Debug.Log("插屏广告奖励 钻石x" + interstitialRewardDiamond);
        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_DIAMOND, interstitialRewardDiamond);
        ShowRewardToast(PropData.PROP_ID_DIAMOND, interstitialRewardDiamond);
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("插屏广告关闭");
        RequestInterstitial();
    }
    #endregion

    #region ==========视频============
    private void RequestVideo()
    {
        string unitId = isAdsTestMode ? testVideoUnitId : videoUnitId;
        rewardVideo.LoadAd(CreateRequest(), unitId);
    }

    public bool CanPlayVideo()
    {
        return rewardVideo != null && rewardVideo.IsLoaded();
    }

    /// <summary>
    /// Starts the video. Returns true when it starts; its reward comes on a later frame.
    /// </summary>
    public bool ShowVideo()
    {
        if (!CanPlayVideo())
        {
            Debug.Log("视频广告未准备好");
            return false;
        }
        Debug.Log("播放视频广告");
        // Left from a video that was not watched to the end.
        RewardInfo = null;
        rewardVideo.Show();
        ChangeVideo();
        return true;
    }

    private void HandleVideoLoaded(object sender, EventArgs args)
    {
        if (_instance != this)
        {
            return;
        }
        Debug.Log("视频广告加载完成");
        ChangeVideo();
    }

    private void HandleVideoRewarded(object sender, Reward args)
    {
        if (_instance != this)
        {
            return;
        }
        if (RewardInfo == null)
        {
            Debug.Log("视频广告奖励为空");
            return;
        }
        ShopItemData rewardInfo = RewardInfo;
        RewardInfo = null;
        Debug.Log("视频广告奖励 " + rewardInfo.ID + " x" + rewardInfo.count);
        GlobalDataBase.Instance.AddProp(rewardInfo.ID, rewardInfo.count);
        ShowRewardToast(rewardInfo.ID, rewardInfo.count);
    }

    private void HandleVideoClosed(object sender, EventArgs args)
    {
        if (_instance != this)
        {
            return;
        }
        Debug.Log("视频广告关闭");
        RequestVideo();
    }

    private void ChangeVideo()
    {
        if (OnVideoChanged != null)
        {
            OnVideoChanged();
        }
    }
    #endregion

    /// <summary>
    /// Toast on the current scene's panel stack.
    /// </summary>
    private void ShowRewardToast(string propID, int count)
    {
        TostData tostData = TostData.Create(propID, count);
        if (GlobalSetting.Instance.IsInLoginScene())
        {
            LoginUIController.Instance.LoginStack.ShowDialog(PanelStack.LoginToast, tostData);
        }
        else if (GlobalSetting.Instance.IsInBattleScene())
        {
            BattleUIController.Instance.BattleStack.ShowDialog(PanelStack.BattleToast, tostData);
        }
    }
}
