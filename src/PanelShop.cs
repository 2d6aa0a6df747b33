/*
 * Shop page usable from both the login and battle scenes: entering it pauses the battle when in
 * one, chooses between the rating dialog and an interstitial ad, and refreshes the currency
 * labels, free video items and every assigned category. Money and video-availability events keep
 * the labels and free items current while it stays open. Its two buttons branch on the current
 * scene, either switching panels in place or loading the other scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelShop : PanelBase
{
    // 游戏对象
    public GameObject goBtnMainMenu;
    public GameObject goBtnStartGame;
    public UILabel coinLabel;
    public UILabel diamondLabel;

    public ShopCategory shopPistol;
    public ShopCategory shopRifle;
    public ShopCategory shopKnife;
    public ShopCategory shopSupply;
    public ShopCategory shopMercenary;

    /// <summary>
    /// Items unlocked by watching a video; each gets CanPlay from the ad service on every refresh.
    /// </summary>
    public List<ShopItemAD> freeItems = new List<ShopItemAD>();

    /// <summary>
    /// Tab objects; a click refreshes the categories that the tab's UIToggledObjects activates.
    /// </summary>
    public List<GameObject> categoryToggles = new List<GameObject>();

    void Start()
    {
        if (goBtnMainMenu != null)
        {
            UIEventListener.Get(goBtnMainMenu).onClick += OnBtnMainMenuClick;
        }
        if (goBtnStartGame != null)
        {
            UIEventListener.Get(goBtnStartGame).onClick += OnBtnStartGameClick;
        }
        foreach (var item in categoryToggles)
        {
            // Assigned with =, so this replaces any click handler already on that listener rather
            // than adding to it.
            UIEventListener.Get(item).onClick = OnCategoryToggleClick;
        }
        GlobalDataBase.Instance.OnMoneyChanged += OnMoneyChanged;
        GlobalGoogleAds.Instance.OnVideoChanged += OnVideoChanged;
    }

    void OnDestroy()
    {
        GlobalDataBase.Instance.OnMoneyChanged -= OnMoneyChanged;
        GlobalGoogleAds.Instance.OnVideoChanged -= OnVideoChanged;
    }

    void Update()
    {

    }

    public override void OnPanelEnter()
    {
        Debug.Log("进入商店页面");
        if (GlobalSetting.Instance.IsInBattleScene())
        {
            BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
            int currentDay = GlobalDataBase.Instance.CachedUserData.DayCount;
            int maxRateInWave = GlobalSetting.Instance.rateInWave;
            int rateInWaveInterval = GlobalSetting.Instance.rateInWaveInterval;

            // The rating dialog appears only on the day equal to rateInWave and only while the
            // player has never answered it; for example, with rateInWave 3, entering on day 3 with
            // RateTimes 0 shows the dialog, and any other entry shows an interstitial.
            if (currentDay == maxRateInWave && GlobalDataBase.Instance.CachedUserData.RateTimes < 1)
            {
                BattleUIController.Instance.BattleStack.ShowDialog(PanelStack.BattleRate);
            }
            else
            {
                GlobalGoogleAds.Instance.ShowInterstitialPage();
            }
        }
        Refresh();
        GlobalGoogleAds.Instance.RefreshBanner();
    }

    public override void OnPanelHide()
    {

    }

    /// <summary>
    /// coinLabel and diamondLabel must be assigned, while each category is refreshed only when set.
    /// </summary>
    void Refresh()
    {
        Debug.Log("刷新商店页面");
        coinLabel.text = GlobalDataBase.Instance.CachedUserData.Coin.ToString();
        diamondLabel.text = GlobalDataBase.Instance.CachedUserData.Diamond.ToString();

        RefreshFreeItems();

        if (shopPistol != null)
        {
            shopPistol.Refresh();
        }
        if (shopRifle != null)
        {
            shopRifle.Refresh();
        }
        if (shopKnife != null)
        {
            shopKnife.Refresh();
        }
        if (shopSupply != null)
        {
            shopSupply.Refresh();
        }
        if (shopMercenary != null)
        {
            shopMercenary.Refresh();
        }
    }

    void RefreshFreeItems()
    {
        // Availability is queried once and applied to every free item.
        bool canPlay = GlobalGoogleAds.Instance.CanPlayVideo();
        foreach (var item in freeItems)
        {
            item.CanPlay = canPlay;
            item.Refresh();
        }
    }

    void OnBtnMainMenuClick(GameObject go)
    {
        if (GlobalSetting.Instance.IsInLoginScene())
        {
            LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginMain);
        }
        else
        {
            GlobalSetting.Instance.LoadSceneLogin(false);
        }
    }

    void OnBtnStartGameClick(GameObject go)
    {
        // The flag is set before either path, so it is already on when the battle scene loads or
        // the next day begins.
        GlobalSetting.Instance.IsInstallADEnable = true;
        if (GlobalSetting.Instance.IsInLoginScene())
        {
            GlobalSetting.Instance.LoadSceneBattle(true);
        }
        else
        {
            BattleUIController.Instance.BattleStack.panelBattleComLogic.EnterDay();
        }
    }

    void OnMoneyChanged()
    {
        coinLabel.text = GlobalDataBase.Instance.CachedUserData.Coin.ToString();
        diamondLabel.text = GlobalDataBase.Instance.CachedUserData.Diamond.ToString();
    }

    void OnCategoryToggleClick(GameObject go)
    {
        // Each object in the toggle's activate list is expected to carry a ShopCategory, which
        // loads its items on first refresh.
        UIToggledObjects toggled = go.GetComponent<UIToggledObjects>();
        List<GameObject> list = toggled.activate;
        foreach (var item in list)
        {
            ShopCategory shopCategory = item.GetComponent<ShopCategory>();
            shopCategory.Refresh();
        }
    }

    void OnVideoChanged()
    {
        RefreshFreeItems();
    }
}
