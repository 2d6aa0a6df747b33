/*
 * Serves as the registry of battle-scene panels for the shared stack base class. Panels placed in
 * the scene are assigned in the inspector, while the shared shop, exit, loading, rate,
 * skill-upgrade and toast panels are created in Awake from prefabs under goPublicPanelRoot and
 * kept in properties. GetPanels maps a PanelStack value to its panel, and HideAllPanel hides
 * panels directly. Start shows the on-screen control panel only on mobile.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelBattleStack : PanelStackBase
{
    // UI面板
    public PanelDialogue panelDialogue;
    public PanelBattleMainUI panelBattleMainUI;
    public PanelPause panelPause;

    /// <summary>
    /// These properties are set in Awake from instantiated prefabs, not by the inspector.
    /// </summary>
    public PanelShop PanelBattleShop { get; set; }
    public PanelExitGame PanelBattleExitGame { get; set; }
    public PanelDie panelDie;
    public PanelLoading PanelBattleLoading { get; set; }
    public PanelRate PanelBattleRate { get; set; }
    public PanelSkillUpgrade PanelBattleSkillUpgrade { get; set; }
    public PanelRankUpgrade panelRankUpgrade;
    public PanelToast PanelBattleToast { get; set; }
    public PanelPassReward panelPassReward;
    //公用界面容器
    public GameObject goPublicPanelRoot;
    public GameObject goPrefabPanelShop;
    public GameObject goPrefabPanelExitGame;
    public GameObject goPrefabPanelLoading;
    public GameObject goPrefabPanelRate;
    public GameObject goPrefabPanelSkillUpgrade;
    public GameObject goPrefabPanelToast;

    //其他独立面板
    public PanelBattleComLogic panelBattleComLogic;
    public PanelDPControl panelDPControl;
    public PanelAimCrossHair panelAimCrossHair;
    public PanelWave panelWave;
    public PanelScreenEffect panelScreenEffect;
    public PanelFadeMask panelFadeMask;

    void Awake()
    {
        // Awake runs before any Start, so the shared panels exist before other components' Start
        // methods run. GetComponent returns null when a prefab lacks the expected panel type.
        GameObject goTemp;

        goTemp = AddPublicPanel(goPrefabPanelShop, goPublicPanelRoot);
        PanelBattleShop = goTemp.GetComponent<PanelShop>();

        goTemp = AddPublicPanel(goPrefabPanelExitGame, goPublicPanelRoot);
        PanelBattleExitGame = goTemp.GetComponent<PanelExitGame>();

        goTemp = AddPublicPanel(goPrefabPanelLoading, goPublicPanelRoot);
        PanelBattleLoading = goTemp.GetComponent<PanelLoading>();

        goTemp = AddPublicPanel(goPrefabPanelRate, goPublicPanelRoot);
        PanelBattleRate = goTemp.GetComponent<PanelRate>();

        goTemp = AddPublicPanel(goPrefabPanelSkillUpgrade, goPublicPanelRoot);
        PanelBattleSkillUpgrade = goTemp.GetComponent<PanelSkillUpgrade>();

        goTemp = AddPublicPanel(goPrefabPanelToast, goPublicPanelRoot);
        PanelBattleToast = goTemp.GetComponent<PanelToast>();
    }

    // Use this for initialization
    void Start()
    {
        // Only mobile platforms get the touch D-pad; everywhere else it is deactivated.
        if (GlobalSetting.Instance.IsMobile())//是移动平台
        {
            panelDPControl.gameObject.SetActive(true);
        }
        else
        {
            panelDPControl.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 根据panelStack获取对应的PanelBase列表
    /// </summary>
    /// <param name="panelStack">对应的ui栈</param>
    public override List<PanelBase> GetPanels(PanelStack panelStack)
    {
        // A new list is built on each call, holding the one panel for that stack value. An unknown
        // value returns an empty list.
        List<PanelBase> panelList = new List<PanelBase>();
        switch (panelStack)
        {
            case PanelStack.BattleDialogue:
                panelList.Add(panelDialogue);
                break;
            case PanelStack.BattleMain:
                panelList.Add(panelBattleMainUI);
                break;
            case PanelStack.BattlePause:
                panelList.Add(panelPause);
                break;
            case PanelStack.BattleShop:
                panelList.Add(PanelBattleShop);
                break;
            case PanelStack.BattleExit:
                panelList.Add(PanelBattleExitGame);
                break;
            case PanelStack.BattleDie:
                panelList.Add(panelDie);
                break;
            case PanelStack.BattleLoading:
                panelList.Add(PanelBattleLoading);
                break;
            case PanelStack.BattleRate:
                panelList.Add(PanelBattleRate);
                break;
            case PanelStack.BattleSkillUpgrade:
                panelList.Add(PanelBattleSkillUpgrade);
                break;
            case PanelStack.BattleRankUpgrade:
                panelList.Add(panelRankUpgrade);
                break;
            case PanelStack.BattleToast:
                panelList.Add(PanelBattleToast);
                break;
            case PanelStack.BattlePassReward:
                panelList.Add(panelPassReward);
                break;
            default:
                break;
        }
        return panelList;
    }

    /// <summary>
    /// Calls Hide on each listed panel directly, whatever the stack currently holds.
    /// </summary>
    public override void HideAllPanel()
    {
        panelDialogue.Hide();
        panelBattleMainUI.Hide();
        panelPause.Hide();
        PanelBattleShop.Hide();
        PanelBattleExitGame.Hide();
        panelDie.Hide();
        PanelBattleLoading.Hide();
        PanelBattleRate.Hide();
        PanelBattleSkillUpgrade.Hide();
        panelRankUpgrade.Hide();
        panelPassReward.Hide();
    }

}
