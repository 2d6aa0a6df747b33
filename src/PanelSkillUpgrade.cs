/*
 * Runs the skill upgrade panel, which has a list of skill entries, a detail area for the selected
 * skill, a soul-paid upgrade button and a two-step guided tutorial for one skill. Clicking an
 * entry loads its archive record into SelectedSkill. Every change funnels through Refresh:
 * selecting a skill, upgrading, or tapping the tutorial finger. Refresh reads the current and next
 * level rows from the read-only skill table, redraws the detail area, the entries and the soul
 * total, then runs the tutorial check. Entering the panel in a battle scene pauses the game.
 * Continue either clears the battle and loads the login scene, or switches the login stack to its
 * main panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSkillUpgrade : PanelBase
{
    public UILabel soulLabel;
    public GameObject goActiveItemRoot;
    public UISprite activeItemIcon;
    public UILabel activeItemNameLabel;
    public UILabel activeItemDspLabel;
    public UILabel activeItemLevelLabel;
    public UILabel activeItemFromLabel;
    public UILabel activeItemToLabel;
    public UILabel soulCostLabel;
    public GameObject goBtnUpgrade;
    public GameObject goBtnContinue;

    /// <summary>
    /// Each entry's click selects a skill, so each must carry a WidgetSkillItem whose skillID names
    /// an archive record. Every entry is also redrawn on each Refresh.
    /// </summary>
    public List<WidgetSkillItem> skillItems = new List<WidgetSkillItem>();

    /// <summary>
    /// Archive record of the skill in the detail area, holding the player's current Level. While it
    /// is null, the detail area is hidden. Upgrades change its Level in place and write it back.
    /// </summary>
    public ArchiveSkillData SelectedSkill
    {
        get;
        set;
    }

    public bool IsTutorialing
    {
        get;
        set;
    }

    public GameObject goSkillTutorial;
    public GameObject goTutorialFinger;
    public GameObject goTutorialDest0;
    public GameObject goTutorialDest1;
    /// <summary>
    /// Tutorial position, advanced only by finger taps. At 0 the finger points at the first target;
    /// at 1 it points at the second and the upgrade button is shown. Any other value leaves the
    /// finger where it is.
    /// </summary>
    public int TutorialStep
    {
        get;
        set;
    }

    /// <summary>
    /// Every subscription made here is removed in OnDestroy; keep the two lists matched, or the
    /// global OnMoneyChanged event keeps calling into a destroyed panel.
    /// </summary>
    void Start()
    {
        if (goBtnUpgrade != null)
        {
            UIEventListener.Get(goBtnUpgrade).onClick += OnBtnUpgradeClick;
        }
        if (goBtnContinue != null)
        {
            UIEventListener.Get(goBtnContinue).onClick += OnBtnContinueClick;
        }

        foreach (var item in skillItems)
        {
            UIEventListener.Get(item.gameObject).onClick += OnSkillItemClick;
        }

        if(goTutorialFinger != null)
        {
            UIEventListener.Get(goTutorialFinger).onClick += OnTutorialFingerClick;
        }

        GlobalDataBase.Instance.OnMoneyChanged += OnMoneyChanged;
    }

    void OnDestroy()
    {
        if (goBtnUpgrade != null)
        {
            UIEventListener.Get(goBtnUpgrade).onClick -= OnBtnUpgradeClick;
        }
        if (goBtnContinue != null)
        {
            UIEventListener.Get(goBtnContinue).onClick -= OnBtnContinueClick;
        }

        foreach (var item in skillItems)
        {
            UIEventListener.Get(item.gameObject).onClick -= OnSkillItemClick;
        }

        if (goTutorialFinger != null)
        {
            UIEventListener.Get(goTutorialFinger).onClick -= OnTutorialFingerClick;
        }

        GlobalDataBase.Instance.OnMoneyChanged -= OnMoneyChanged;
    }

    void Update()
    {

    }

    /// <summary>
    /// The game is paused before the first redraw so combat does not run behind the panel. Nothing
    /// in this class resumes it; Continue from a battle leaves the scene instead.
    /// </summary>
    public override void OnPanelEnter()
    {
        Debug.Log("进入技能升级页面");
        if (GlobalSetting.Instance.IsInBattleScene())
        {
            BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
        }

        Refresh();
    }

    public override void OnPanelHide()
    {
        
    }

    /// <summary>
    /// An upgrade is offered exactly when the table has a row for Level + 1. For example, a skill
    /// at Level 2 looks up rows 2 and 3; if row 3 is missing, the panel shows MAX.
    /// </summary>
    public void Refresh()
    {
        if (SelectedSkill != null)
        {
            SkillData skillData = GlobalDataBase.Instance.QuerySkillDataInRO(SelectedSkill.ID, SelectedSkill.Level);
            SkillData nextSkillData = GlobalDataBase.Instance.QuerySkillDataInRO(SelectedSkill.ID, SelectedSkill.Level + 1);
            if (nextSkillData == null)
            {
                ShowActiveMaxInfo(skillData);
            }
            else
            {
                ShowActiveUpInfo(skillData, nextSkillData);
            }
        }
        else
        {
            ShowNoUpInfo();
        }

        foreach (var item in skillItems)
        {
            item.Refresh();
        }

        if(soulLabel != null)
        {
            soulLabel.text = GlobalDataBase.Instance.CachedUserData.Soul.ToString();
        }

        // Runs last because at tutorial step 1 it turns the upgrade button on, even if the detail
        // view just turned it off.
        ExecuteGuide();
    }

    private void ShowNoUpInfo()
    {
        goActiveItemRoot.SetActive(false);
    }

    /// <summary>
    /// When Param2 is zero on both levels, only Param1 is shown, e.g. "+5" then "+8". Otherwise
    /// values read Param2/Param1, e.g. "+2/10" then "+3/12", and a current Param1 of 0 is shown as
    /// "+0".
    /// </summary>
    private void ShowActiveUpInfo(SkillData currentSkill, SkillData nextSkill)
    {
        goActiveItemRoot.SetActive(true);

        activeItemIcon.spriteName = currentSkill.Icon;
        activeItemNameLabel.text = Localization.Get(currentSkill.Name);
        activeItemDspLabel.text = Localization.Get(currentSkill.Dsp);
        activeItemLevelLabel.text = "Lv." + currentSkill.Level;

        if (currentSkill.Param2 == 0 && nextSkill.Param2 == 0)
        {
            activeItemFromLabel.text = "+" + currentSkill.Param1;
            activeItemToLabel.text = "+" + nextSkill.Param1;
        }
        else
        {
            if (currentSkill.Param1 == 0)
            {
                activeItemFromLabel.text = "+0";
            }
            else
            {
                activeItemFromLabel.text = "+" + currentSkill.Param2 + "/" + currentSkill.Param1;
            }
            

            activeItemToLabel.text = "+" + nextSkill.Param2 + "/" + nextSkill.Param1;
        }

        if (soulCostLabel != null)
        {
            soulCostLabel.text = nextSkill.Soul.ToString();
        }

        // The button appears only when IsPropEnough reports enough soul for the next level's cost.
        if (IsSoulEnough(SelectedSkill.ID, nextSkill.Soul))
        {
            goBtnUpgrade.SetActive(true);
        }
        else
        {
            goBtnUpgrade.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same value format as the current side of ShowActiveUpInfo but has no "+0" case. The
    /// target value and the cost are blanked, and the upgrade button is hidden.
    /// </summary>
    private void ShowActiveMaxInfo(SkillData currentSkill)
    {
        goActiveItemRoot.SetActive(true);

        activeItemIcon.spriteName = currentSkill.Icon;
        activeItemNameLabel.text = Localization.Get(currentSkill.Name);
        activeItemDspLabel.text = Localization.Get(currentSkill.Dsp);
        activeItemLevelLabel.text = "Lv." + "MAX";

        if (currentSkill.Param2 == 0)
        {
            activeItemFromLabel.text = "+" + currentSkill.Param1;
        }
        else
        {
            activeItemFromLabel.text = "+" + currentSkill.Param2 + "/" + currentSkill.Param1;
        }
        activeItemToLabel.text = string.Empty;

        if (soulCostLabel != null)
        {
            soulCostLabel.text = string.Empty;
        }

        goBtnUpgrade.SetActive(false);
    }

    /// <summary>
    /// skillID is not used; only the soul amount compared with costSoul decides.
    /// </summary>
    private bool IsSoulEnough(string skillID, int costSoul)
    {
        return GlobalDataBase.Instance.IsPropEnough(PropData.PROP_ID_SOUL, costSoul);
    }

    /// <summary>
    /// Charges the Soul cost stored on the target level's row, not the current one. Only after a
    /// successful charge does it raise SelectedSkill.Level and save it; a failed charge changes
    /// nothing. It always writes SelectedSkill, so skillID should be the selected skill's ID.
    /// </summary>
    private void SkillUpgrade(string skillID, int toLevel)
    {
        SkillData skillData = GlobalDataBase.Instance.QuerySkillDataInRO(skillID, toLevel);

        if(!GlobalDataBase.Instance.CostProp(PropData.PROP_ID_SOUL, skillData.Soul))
        {
            return;
        }

        SelectedSkill.Level = toLevel;

        GlobalDataBase.Instance.UpdateSkillDataInArchive(SelectedSkill);
    }

    /// <summary>
    /// The button is active only while a next level exists, or during tutorial step 1, so Level + 1
    /// normally has a table row.
    /// </summary>
    private void OnBtnUpgradeClick(GameObject go)
    {
        SkillUpgrade(SelectedSkill.ID, SelectedSkill.Level + 1);

        Refresh();
    }

    private void OnSkillItemClick(GameObject go)
    {
        WidgetSkillItem skillItem = go.GetComponent<WidgetSkillItem>();
        SelectedSkill = GlobalDataBase.Instance.QuerySkillDataInArchive(skillItem.skillID);

        Refresh();
    }

    /// <summary>
    /// From a battle, battle state is cleared before the login scene loads; outside a battle, only
    /// the login stack's panel changes.
    /// </summary>
    private void OnBtnContinueClick(GameObject go)
    {
        if(GlobalSetting.Instance.IsInBattleScene())
        {
            GlobalDataBase.Instance.DeathCleanUp();
            GlobalSetting.Instance.LoadSceneLogin(true);
        }
        else
        {
            LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginMain);
        }
    }

    /// <summary>
    /// Updates only the soul label; whether the upgrade button shows is recomputed only in Refresh.
    /// </summary>
    private void OnMoneyChanged()
    {
        if(soulLabel != null)
        {
            soulLabel.text = GlobalDataBase.Instance.CachedUserData.Soul.ToString();
        }
    }

    /// <summary>
    /// Step 0 selects the soul-guardian skill. Step 1 raises its level by one and saves it without
    /// charging soul. The step then advances, and Refresh either moves the finger or, once the
    /// level is at least 1, closes the tutorial.
    /// </summary>
    private void OnTutorialFingerClick(GameObject go)
    {
        Debug.Log("响应引导" + TutorialStep);

        if (TutorialStep == 0)
        {
            SelectedSkill = GlobalDataBase.Instance.QuerySkillDataInArchive(SkillData.SKILL_Soul_Guardian);
        }
        else if (TutorialStep == 1)
        {
            SelectedSkill.Level += 1;
            GlobalDataBase.Instance.UpdateSkillDataInArchive(SelectedSkill);
        }

        TutorialStep++;

        Refresh();
    }

    /// <summary>
    /// The tutorial is needed while the SKILL_Soul_Guardian archive record is below level 1.
    /// </summary>
    private bool NeedSoulTutorial()
    {
        ArchiveSkillData archiveSkillData = GlobalDataBase.Instance.QuerySkillDataInArchive(SkillData.SKILL_Soul_Guardian);
        if(archiveSkillData.Level < 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called from every Refresh, so the tutorial follows the archive: after step 1 raises the
    /// level, the next call hides the overlay.
    /// </summary>
    private void ExecuteGuide()
    {
        if (NeedSoulTutorial())
        {
            IsTutorialing = true;
            goSkillTutorial.SetActive(true);

            Debug.Log("执行引导" + TutorialStep);

            switch (TutorialStep)
            {
                case 0:
                    goTutorialFinger.transform.position = goTutorialDest0.transform.position;
                    break;
                case 1:
                    goTutorialFinger.transform.position = goTutorialDest1.transform.position;
                    goBtnUpgrade.SetActive(true);
                    break;
            }
        }
        else
        {
            Debug.Log("引导完成");
            ExecuteGuideDone();
        }
    }

    private void ExecuteGuideDone()
    {
        IsTutorialing = false;
        goSkillTutorial.SetActive(false);
    }
}
