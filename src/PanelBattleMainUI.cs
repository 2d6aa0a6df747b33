/*
 * Runs the battle HUD (heads-up display): it turns button taps into flags on AtomInput, redraws
 * the weapon, ammo, HP, money and kill-target widgets every frame, and reacts to player and NPC
 * events. When an NPC is killed, OnNPCKilled raises KillCount, may grant skill-based healing or
 * ammo, scales the NPC's drop by a skill percent, queues it in PopupProps and adds it to the
 * inventory. On the next Update, UpdateMoney drains that queue into popup widgets, reusing expired
 * ones from AllPopupItems before creating new ones. The skill values are read once in Start and
 * cached in the private fields at the end of the class.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelBattleMainUI : PanelBase
{
    /// <summary>
    /// Every button reference is optional: Start attaches a click handler only to those assigned in
    /// the inspector.
    /// </summary>
    public GameObject goBtnZoom;
    public GameObject goBtnReload;
    public GameObject goBtnFireMode;
    public GameObject goBtnJump;
    public GameObject goBtnCrouch;
    public GameObject goBtnProne;
    public GameObject goBtnSprint;
    public GameObject goBtnLeanLeft;
    public GameObject goBtnLeanRight;
    public GameObject goBtnUse;
    public GameObject goBtnToggleCamera;
    public GameObject goBtnGrenade;
    public GameObject goBtnMelee;
    public GameObject goBtnFlashlight;
    public GameObject goBtnHolster;
    public GameObject goBtnDrop;
    public GameObject goBtnBulletTime;
    public GameObject goBtnDeadzone;
    public GameObject goBtnHelp;
    public GameObject goBtnMenu;
    public GameObject goBtnPause;
    public GameObject goBtnSelectWeapon;
    public GameObject goBtnSelectNext;
    public GameObject goBtnSelectPrev;
    public GameObject goBtnSelectGren;
    /// <summary>
    /// Sprite targets rewritten every frame by UpdateWeaponIcon, one for the ranged slot and one
    /// for the close-in slot.
    /// </summary>
    public UISprite weaponIconRange;
    public UISprite weaponIconCloseIn;
    public UILabel ammoLabel;
    public UIProgressBar ammoProgressBar;
    public UILabel hpLabel;
    public UILabel coinLabel;
    public UILabel diamondLabel;
    public UILabel soulLabel;
    public UILabel killTargetLabel;
    public GameObject goBtnAid;
    public UILabel aidNumLabel;
    public UILabel grenadeNumLabel;
    public UIGrid popupGrid;
    public GameObject goPopupItemCoinPrefab;
    public GameObject goPopupItemDiamondPrefab;
    public GameObject goPopupItemSoulPrefab;
    /// <summary>
    /// Rises by one for each popup shown and becomes that popup's GameObject name, so every name is
    /// distinct within the panel's lifetime; it is never reset.
    /// </summary>
    int popupName = 0;

    /// <summary>
    /// Queue of drops waiting to be shown: OnNPCKilled appends to it and UpdateMoney empties it
    /// after turning every entry into a popup.
    /// </summary>
    public List<DeathDropData> PopupProps { get; set; }
    /// <summary>
    /// Pool of every popup widget ever created; UpdateMoney reuses an entry whose dropID matches
    /// and whose IsExpired is set, and OnPanelHide hides them all.
    /// </summary>
    public List<WidgetPopupItem> AllPopupItems { get; set; }

    /// <summary>
    /// Resolved once in Start; Update and the click handlers dereference them without null checks.
    /// </summary>
    GameObject goPlayer;
    FPSPlayer fpsPlayer;
    WaveManager waveManager;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Each block below follows the same pattern: a null reference skips wiring, so a layout
        // can leave out any button.
        if (goBtnZoom != null)
        {
            UIEventListener.Get(goBtnZoom).onClick += OnBtnZoomClick;
        }
        if (goBtnReload != null)
        {
            UIEventListener.Get(goBtnReload).onClick += OnBtnReloadClick;
        }
        if (goBtnFireMode != null)
        {
            UIEventListener.Get(goBtnFireMode).onClick += OnBtnFireModeClick;
        }
        if (goBtnJump != null)
        {
            UIEventListener.Get(goBtnJump).onClick += OnBtnJumpClick;
        }
        if (goBtnCrouch != null)
        {
            UIEventListener.Get(goBtnCrouch).onClick += OnBtnCrouchClick;
        }
        if (goBtnProne != null)
        {
            UIEventListener.Get(goBtnProne).onClick += OnBtnProneClick;
        }
        if (goBtnSprint != null)
        {
            UIEventListener.Get(goBtnSprint).onClick += OnBtnSprintClick;
        }
        if (goBtnLeanLeft != null)
        {
            UIEventListener.Get(goBtnLeanLeft).onClick += OnBtnLeanLeftClick;
        }
        if (goBtnLeanRight != null)
        {
            UIEventListener.Get(goBtnLeanRight).onClick += OnBtnLeanRightClick;
        }
        if (goBtnUse != null)
        {
            UIEventListener.Get(goBtnUse).onClick += OnBtnUseClick;
        }
        if (goBtnToggleCamera != null)
        {
            UIEventListener.Get(goBtnToggleCamera).onClick += OnBtnToggleCameraClick;
        }
        if (goBtnGrenade != null)
        {
            UIEventListener.Get(goBtnGrenade).onClick += OnBtnGrenadeClick;
        }
        if (goBtnMelee != null)
        {
            UIEventListener.Get(goBtnMelee).onClick += OnBtnMeleeClick;
        }
        if (goBtnFlashlight != null)
        {
            UIEventListener.Get(goBtnFlashlight).onClick += OnBtnFlashlightClick;
        }
        if (goBtnHolster != null)
        {
            UIEventListener.Get(goBtnHolster).onClick += OnBtnHolsterClick;
        }
        if (goBtnDrop != null)
        {
            UIEventListener.Get(goBtnDrop).onClick += OnBtnDropClick;
        }
        if (goBtnBulletTime != null)
        {
            UIEventListener.Get(goBtnBulletTime).onClick += OnBtnBulletTimeClick;
        }
        if (goBtnDeadzone != null)
        {
            UIEventListener.Get(goBtnDeadzone).onClick += OnBtnDeadzoneClick;
        }
        if (goBtnHelp != null)
        {
            UIEventListener.Get(goBtnHelp).onClick += OnBtnHelpClick;
        }
        if (goBtnMenu != null)
        {
            UIEventListener.Get(goBtnMenu).onClick += OnBtnMenuClick;
        }
        if (goBtnPause != null)
        {
            UIEventListener.Get(goBtnPause).onClick += OnBtnPauseClick;
        }
        if (goBtnSelectWeapon != null)
        {
            UIEventListener.Get(goBtnSelectWeapon).onClick += OnBtnSelectWeaponClick;
        }
        if (goBtnSelectNext != null)
        {
            UIEventListener.Get(goBtnSelectNext).onClick += OnBtnSelectNextClick;
        }
        if (goBtnSelectPrev != null)
        {
            UIEventListener.Get(goBtnSelectPrev).onClick += OnBtnSelectPrevClick;
        }
        if (goBtnSelectGren != null)
        {
            UIEventListener.Get(goBtnSelectGren).onClick += OnBtnSelectGrenClick;
        }
        if (goBtnAid != null)
        {
            UIEventListener.Get(goBtnAid).onClick += OnBtnAidClick;
        }

        // The player is found through the main camera's CameraControl.playerObj, so Start needs a
        // main camera carrying that component and a player holding FPSPlayer.
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
        fpsPlayer.OnDie += OnPlayerDie;
        fpsPlayer.OnRevive += OnPlayerRevive;

        // FindObjectOfType returns the first active WaveManager it finds; kill events and the
        // kill-target label both come from it.
        waveManager = FindObjectOfType<WaveManager>();
        waveManager.OnNPCKilled += OnNPCKilled;

        // Both lists are created here, before any Update can read them in UpdateMoney.
        PopupProps = new List<DeathDropData>();
        AllPopupItems = new List<WidgetPopupItem>();

        // Prop counts are refreshed when the database reports a weapon change; OnDestroy removes
        // this subscription again.
        GlobalDataBase.Instance.OnWeaponChanged += OnWeaponChangedInDB;

        RefreshWeaponNum();

        // Skill values are cached once; OnNPCKilled and EnhanceData use these copies for the rest
        // of the panel's life.
        enhanceSkillCoin = GlobalDataBase.Instance.GetCoinPercentWithSkill();
        enhanceSkillSoul = GlobalDataBase.Instance.GetSoulPercentWithSkill();
        enhanceSkillHpDest = GlobalDataBase.Instance.GetRecoverHpCost();
        enhanceSkillHpAmount = GlobalDataBase.Instance.GetRecoverHpWithSkill();
        enhanceSkillBulletDest = GlobalDataBase.Instance.GetRecoverBulletCost();
        enhanceSkillBulletAmount = GlobalDataBase.Instance.GetRecoverBulletWithSkill();
    }

    /// <summary>
    /// Detaches the handler that Start added to the GlobalDataBase singleton.
    /// </summary>
    void OnDestroy()
    {
        GlobalDataBase.Instance.OnWeaponChanged -= OnWeaponChangedInDB;
    }

    // Update is called once per frame
    void Update()
    {
        // UpdateMoney also turns queued drops into popups, so kills made in one frame show their
        // popups in the next Update.
        UpdateWeaponIcon();
        UpdateWeaponAmmo();
        UpdateHp();
        UpdateKillTarget();
        UpdateMoney();
    }

    /// <summary>
    /// Entering the main battle panel also resumes the game through the stack's common logic panel
    /// and asks the ad banner to refresh.
    /// </summary>
    public override void OnPanelEnter()
    {
        Debug.Log("进入战斗主页面");

        base.OnPanelEnter();
        BattleUIController.Instance.BattleStack.panelBattleComLogic.ResumeGame();

        GlobalGoogleAds.Instance.RefreshBanner();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <returns></returns>
    public override void OnPanelHide()
    {
        base.OnPanelHide();

        // Hides every pooled popup, whether it is still showing or already expired.
        foreach (var item in AllPopupItems)
        {
            item.Hide();
        }
    }

    /// <summary>
    /// Press handlers like this one only raise a flag on AtomInput; whatever reads those flags
    /// decides what happens next.
    /// </summary>
    void OnBtnZoomClick(GameObject go)
    {
        AtomInput.zoomPress = true;
    }

    void OnBtnReloadClick(GameObject go)
    {
        AtomInput.reloadPress = true;
    }

    void OnBtnFireModeClick(GameObject go)
    {
        AtomInput.fireModePress = true;
    }

    void OnBtnJumpClick(GameObject go)
    {
        AtomInput.jumpPress = true;
    }

    /// <summary>
    /// The Hold flags for crouch, prone, sprint and the two leans are only set to true here;
    /// nothing in this class sets them back to false.
    /// </summary>
    void OnBtnCrouchClick(GameObject go)
    {
        AtomInput.crouchHold = true;
    }

    void OnBtnProneClick(GameObject go)
    {
        AtomInput.proneHold = true;
    }

    void OnBtnSprintClick(GameObject go)
    {
        AtomInput.sprintHold = true;
    }

    void OnBtnLeanLeftClick(GameObject go)
    {
        AtomInput.leanLeftHold = true;
    }

    void OnBtnLeanRightClick(GameObject go)
    {
        AtomInput.leanRightHold = true;
    }

    void OnBtnUseClick(GameObject go)
    {
        AtomInput.usePress = true;
    }

    void OnBtnToggleCameraClick(GameObject go)
    {
        AtomInput.toggleCameraDown = true;
    }

    void OnBtnGrenadeClick(GameObject go)
    {
        // One grenade is spent before the throw flag is set; if CostProp returns false, nothing is
        // thrown.
        if (!GlobalDataBase.Instance.CostProp(PropData.PROP_ID_GRENADE, 1))
        {
            return;
        }

        AtomInput.grenadeHold = true;
    }

    void OnBtnMeleeClick(GameObject go)
    {
        // Marks the coming switch as aimed at the close-in weapon. If a ranged weapon is held,
        // selectWeapon is pressed; if a close-in weapon is already held, selectNext is pressed
        // instead.
        fpsPlayer.PlayerWeaponsComponent.IsNextCloseInWeapon = true;

        if (!fpsPlayer.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.WeaponData.IsCloseInWeapon())
        {
            AtomInput.selectWeaponPress = true;
        }
        else
        {
            AtomInput.selectNextPress = true;
        }
    }

    void OnBtnFlashlightClick(GameObject go)
    {
        AtomInput.flashlightPress = true;
    }

    void OnBtnHolsterClick(GameObject go)
    {
        AtomInput.holsterPress = true;
    }

    void OnBtnDropClick(GameObject go)
    {
        AtomInput.dropPress = true;
    }

    void OnBtnBulletTimeClick(GameObject go)
    {
        AtomInput.bulletTimePress = true;
    }

    void OnBtnDeadzoneClick(GameObject go)
    {
        AtomInput.deadzonePress = true;
    }

    void OnBtnHelpClick(GameObject go)
    {
        AtomInput.helpPress = true;
    }

    /// <summary>
    /// Menu and Pause both open the same BattlePause panel.
    /// </summary>
    void OnBtnMenuClick(GameObject go)
    {
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattlePause);
    }

    void OnBtnPauseClick(GameObject go)
    {
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattlePause);
    }

    /// <summary>
    /// Mirror of OnBtnMeleeClick: the coming switch targets a non-close-in weapon. Holding a
    /// close-in weapon presses selectWeapon, otherwise selectNext.
    /// </summary>
    void OnBtnSelectWeaponClick(GameObject go)
    {
        fpsPlayer.PlayerWeaponsComponent.IsNextCloseInWeapon = false;
        if (fpsPlayer.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.WeaponData.IsCloseInWeapon())
        {
            AtomInput.selectWeaponPress = true;
        }
        else
        {
            AtomInput.selectNextPress = true;
        }
    }

    void OnBtnSelectNextClick(GameObject go)
    {
        // Cycling by next or previous always clears the close-in target set by the melee button.
        fpsPlayer.PlayerWeaponsComponent.IsNextCloseInWeapon = false;
        AtomInput.selectNextPress = true;
    }

    void OnBtnSelectPrevClick(GameObject go)
    {
        fpsPlayer.PlayerWeaponsComponent.IsNextCloseInWeapon = false;
        AtomInput.selectPrevPress = true;
    }

    void OnBtnSelectGrenClick(GameObject go)
    {
        AtomInput.selectGrenPress = true;
    }

    void OnBtnAidClick(GameObject go)
    {
        // The full-HP check comes before CostProp, so no aid item is spent on a heal that would do
        // nothing.
        if (GlobalDataBase.Instance.IsFullHp())
            return;

        if (!GlobalDataBase.Instance.CostProp(PropData.PROP_ID_AID, 1))
        {
            return;
        }

        // The heal amount includes the skill bonus from GetAidPointWithSkill.
        fpsPlayer.HealPlayer(GlobalDataBase.Instance.GetAidPointWithSkill(), false);
    }

    //数据管理武器发生改变
    void OnWeaponChangedInDB()
    {
        RefreshWeaponNum();
    }

    /// <summary>
    /// Writes the aid and grenade counts to their labels; it runs from Start and
    /// OnWeaponChangedInDB, not every frame.
    /// </summary>
    void RefreshWeaponNum()
    {
        aidNumLabel.text = GlobalDataBase.Instance.QueryPropAmount(PropData.PROP_ID_AID).ToString();
        grenadeNumLabel.text = GlobalDataBase.Instance.QueryPropAmount(PropData.PROP_ID_GRENADE).ToString();
    }

    /// <summary>
    /// With no ranged weapon the ranged icon is blanked, but the close-in icon falls back to
    /// PROP_ID_START_KNIFE used as a sprite name, so that slot always shows an icon.
    /// </summary>
    void UpdateWeaponIcon()
    {
        WeaponBehavior weapon;

        weapon = fpsPlayer.PlayerWeaponsComponent.RangedWeapon;
        if (weapon == null)
        {
            weaponIconRange.spriteName = string.Empty;
        }
        else
        {
            weaponIconRange.spriteName = weapon.WeaponData.IconUISwitch;
        }

        weapon = fpsPlayer.PlayerWeaponsComponent.ColseInWeapon;
        if (weapon == null)
        {
            weaponIconCloseIn.spriteName = PropData.PROP_ID_START_KNIFE;
        }
        else
        {
            weaponIconCloseIn.spriteName = weapon.WeaponData.IconUISwitch;
        }
    }

    /// <summary>
    /// No ranged weapon leaves the label empty and the bar full. Otherwise the label reads
    /// bulletsLeft/ammo and the bar is bulletsLeft/bulletsPerClip: with 12 of a 30-round clip it is
    /// 0.4. The float cast stops integer division from giving 0.
    /// </summary>
    void UpdateWeaponAmmo()
    {
        WeaponBehavior weapon;

        weapon = fpsPlayer.PlayerWeaponsComponent.RangedWeapon;
        if (weapon == null)
        {
            ammoLabel.text = string.Empty;
            ammoProgressBar.value = 1f;
        }
        else
        {
            ammoLabel.text = weapon.bulletsLeft + "/" + weapon.ammo;
            ammoProgressBar.value = (float)weapon.bulletsLeft / weapon.bulletsPerClip;
        }
    }

    void UpdateHp()
    {
        // HP is floored and clamped at 0, then colored: 0–25 red, 26–40 yellow, above 40 white.
        // For example, 40.9 floors to 40 and shows yellow.
        int hp = Mathf.FloorToInt(fpsPlayer.hitPoints);
        if (hp < 0)
        {
            hp = 0;
        }

        if (hp <= 25)
        {
            hpLabel.color = Color.red;
        }
        else if (hp <= 40)
        {
            hpLabel.color = Color.yellow;
        }
        else
        {
            hpLabel.color = Color.white;
        }
        hpLabel.text = hp.ToString();
    }

    void UpdateMoney()
    {
        // Coin and soul totals are read from the cached user data every frame.
        coinLabel.text = GlobalDataBase.Instance.CachedUserData.Coin.ToString();
        soulLabel.text = GlobalDataBase.Instance.CachedUserData.Soul.ToString();

        // The templates are deactivated so that they never show themselves; clones keep that
        // inactive state until SetActive(true) below.
        goPopupItemCoinPrefab.SetActive(false);
        goPopupItemDiamondPrefab.SetActive(false);
        goPopupItemSoulPrefab.SetActive(false);

        for (int i = 0; i < PopupProps.Count; i++)
        {
            var item = PopupProps[i];

            // The coin template is the default, so a dropID outside the three cases still gets a
            // popup, drawn with the coin template.
            GameObject goPopupPrefab = goPopupItemCoinPrefab;

            switch (item.dropID)
            {
                case PropData.PROP_ID_COIN:
                    goPopupPrefab = goPopupItemCoinPrefab;
                    break;
                case PropData.PROP_ID_DIAMOND:
                    goPopupPrefab = goPopupItemDiamondPrefab;
                    break;
                case PropData.PROP_ID_SOUL:
                    goPopupPrefab = goPopupItemSoulPrefab;
                    break;
            }

            GameObject popupItem = null;

            WidgetPopupItem widgetPopupItem = null;

            //优先复用
            for (int j = 0; j < AllPopupItems.Count; j++)
            {
                var wPopupItem = AllPopupItems[j];
                if (wPopupItem.ItemData.dropID == item.dropID)
                {
                    if (wPopupItem.IsExpired)
                    {
                        wPopupItem.IsExpired = false;
                        popupItem = wPopupItem.gameObject;
                        break;
                    }
                }
            }

            //没得可以复用，新建
            if (popupItem == null)
            {
                popupItem = Instantiate(goPopupPrefab);
                AllPopupItems.Add(popupItem.GetComponent<WidgetPopupItem>());
            }

            popupName++;
            popupItem.name = popupName.ToString();

            popupItem.SetActive(true);
            popupGrid.AddChild(popupItem.transform);
            // The scale is reset to the template's after the item is parented under the grid.
            popupItem.transform.localScale = goPopupPrefab.transform.localScale;

            widgetPopupItem = popupItem.GetComponent<WidgetPopupItem>();
            // The show-done callback, the drop data and Refresh are applied to reused and new
            // widgets alike.
            widgetPopupItem.OnItemShowDone = OnItemShowDone;
            widgetPopupItem.ItemData = PopupProps[i];
            widgetPopupItem.Refresh();

        }

        // Repositioning and clearing happen only when something was queued; clearing makes sure
        // each drop is shown once.
        if (PopupProps.Count > 0)
        {
            popupGrid.repositionNow = true;
            popupGrid.Reposition();
            PopupProps.Clear();
        }
    }

    /// <summary>
    /// When a popup finishes showing, the grid is flagged to lay its children out again.
    /// </summary>
    private void OnItemShowDone(WidgetPopupItem item)
    {
        popupGrid.repositionNow = true;
    }

    /// <summary>
    /// Death sets IsDeathCleanUp, adds one to DeathCount and starts a 3-second fade tagged
    /// PlayerDie.
    /// </summary>
    void OnPlayerDie()
    {
        GlobalDataBase.Instance.CachedUserData.IsDeathCleanUp = true;
        GlobalDataBase.Instance.CachedUserData.DeathCount++;
        BattleUIController.Instance.panelStack.panelFadeMask.PlayerFadeOut(3f, PanelFadeMask.FadeReason.PlayerDie);
    }

    /// <summary>
    /// Revive undoes OnPlayerDie: it clears the flag and lowers DeathCount, but never below zero.
    /// </summary>
    void OnPlayerRevive()
    {
        GlobalDataBase.Instance.CachedUserData.IsDeathCleanUp = false;
        if (GlobalDataBase.Instance.CachedUserData.DeathCount > 0)
        {
            GlobalDataBase.Instance.CachedUserData.DeathCount--;
        }
    }

    //处理击杀目标事件
    void OnNPCKilled(GameObject npc)
    {
        // KillCount rises first, so the modulo checks below use the new count. With
        // enhanceSkillHpDest = 5, heals happen on kills 5, 10, 15 and so on. The zero checks skip
        // a skill that is not present and avoid a modulo by zero.
        GlobalDataBase.Instance.CachedUserData.KillCount++;

        //击杀满一定次数回血
        if (enhanceSkillHpDest != 0 && enhanceSkillHpAmount != 0)
        {
            int leftKillHP = GlobalDataBase.Instance.CachedUserData.KillCount % enhanceSkillHpDest;
            if (leftKillHP == 0)
            {
                fpsPlayer.HealPlayer(enhanceSkillHpAmount, false);
            }
        }

        //击杀满一定次数获得补给
        if (enhanceSkillBulletDest != 0 && enhanceSkillBulletAmount != 0)
        {
            int leftKillBullet = GlobalDataBase.Instance.CachedUserData.KillCount % enhanceSkillBulletDest;
            if (leftKillBullet == 0)
            {
                AddBullet(enhanceSkillBulletAmount);
            }
        }

        // An NPC without WidgetDeathDrop gives no drop, but the heal and ammo rewards above have
        // already been applied.
        WidgetDeathDrop dropComponent = npc.GetComponent<WidgetDeathDrop>();
        if (dropComponent == null)
            return;

        DeathDropData dropData = dropComponent.QueryDropData();

        // The skill bonus is applied before the drop is queued for a popup and added to the
        // inventory.
        EnhanceData(dropData);

        PopupProps.Add(dropData);

        //添加到角色背包
        GlobalDataBase.Instance.AddProp(dropData.dropID, dropData.dropCount);
    }

    /// <summary>
    /// Coin and soul drops get their skill percent; every other dropID uses 0 and keeps its count.
    /// Example: 7 coins at 20% gives floor(7 × 120 / 100) = floor(8.4) = 8. Rounding down can
    /// swallow small bonuses: 3 coins at 20% gives 3.6, which stays 3.
    /// </summary>
    void EnhanceData(DeathDropData dropData)
    {
        float enhancePercent = 0;
        switch (dropData.dropID)
        {
            case PropData.PROP_ID_COIN://金币
                enhancePercent = enhanceSkillCoin;
                break;
            case PropData.PROP_ID_SOUL://灵魂
                enhancePercent = enhanceSkillSoul;
                break;
        }

        dropData.dropCount = Mathf.FloorToInt((dropData.dropCount * (100 + enhancePercent)) / 100);
    }

    /// <summary>
    /// Every owned weapon in weaponOrder gets bulletCount added to its reserve ammo. Weapons not
    /// owned, or lacking archive or weapon data, are skipped.
    /// </summary>
    void AddBullet(int bulletCount)
    {
        //修改所有拥有的武器剩余弹量
        GameObject[] weaponOrder = fpsPlayer.PlayerWeaponsComponent.weaponOrder;
        foreach (var item in weaponOrder)
        {
            var weaponBehavior = item.GetComponent<WeaponBehavior>();
            if (!weaponBehavior.haveWeapon)
                continue;

            if (weaponBehavior.ArchiveWeaponData == null || weaponBehavior.WeaponData == null)
            {
                Debug.Log("武器未找到存档信息！" + weaponBehavior.weaponID);
                continue;
            }

            //加子弹
            weaponBehavior.ammo += bulletCount;

            //子弹最大值
            int maxAmount = (GlobalDataBase.Instance.GetMagMaxWithSkill(weaponBehavior.WeaponData.MagMax) * weaponBehavior.WeaponData.MagCapacity);

            if (weaponBehavior.ammo >= maxAmount)
                weaponBehavior.ammo = maxAmount;
        }
    }

    /// <summary>
    /// Shows wave progress as killed NPCs over NPCs to spawn.
    /// </summary>
    void UpdateKillTarget()
    {
        killTargetLabel.text = waveManager.killedNpcs + "/" + waveManager.NpcsToSpawn;
    }

    /// <summary>
    /// 是否在开镜
    /// </summary>
    /// <returns></returns>
    public bool IsUsingSnipe()
    {
        // Reports whether the held weapon is able to zoom, not whether it is zoomed now, and
        // returns false when nothing is held.
        WeaponBehavior weapon = fpsPlayer.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent;
        if (weapon == null)
            return false;

        return weapon.canZoom;
    }

    /// <summary>
    /// 是否正在开镜
    /// </summary>
    /// <returns></returns>
    public bool IsSnipeZoomed()
    {
        // Reports the player's current zoom state.
        return fpsPlayer.zoomed;
    }

    /// <summary>
    /// Skill caches filled in Start. Coin and Soul are percent bonuses. Each Dest is a kill
    /// interval and each Amount is the heal or ammo given when that interval is reached; a 0 in
    /// either turns that reward off.
    /// </summary>
    private float enhanceSkillCoin = 0;
    private float enhanceSkillSoul = 0;
    private int enhanceSkillHpDest = 0;
    private int enhanceSkillHpAmount = 0;
    private int enhanceSkillBulletDest = 0;
    private int enhanceSkillBulletAmount = 0;
}
