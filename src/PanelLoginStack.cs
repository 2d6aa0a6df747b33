/*
 * Supplies the login scene's panels to PanelStackBase. Awake builds the six shared panels from
 * prefabs under goPublicPanelRoot and caches their components. GetPanels maps a PanelStack value
 * to its panel, and HideAllPanel hides them. The two login-only panels are scene references set in
 * the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelLoginStack : PanelStackBase
{
    public PanelLoginMainUI panelLoginMainUI;
    public PanelLoginSelectLang panelLoginSelectLang;

    public GameObject goPublicPanelRoot;
    public GameObject goPrefabPanelShop;
    public GameObject goPrefabPanelExitGame;
    public GameObject goPrefabPanelLoading;
    public GameObject goPrefabPanelRate;
    public GameObject goPrefabPanelSkillUpgrade;
    public GameObject goPrefabPanelToast;

    public PanelShop PanelLoginShop { get; set; }
    public PanelExitGame PanelLoginExitGame { get; set; }
    public PanelLoading PanelLoginLoading { get; set; }
    public PanelRate PanelLoginRate { get; set; }
    public PanelSkillUpgrade PanelLoginSkillUpgrade { get; set; }
    public PanelToast PanelLoginToast { get; set; }

    //*******************初始化*********************
    //初始化完成结束加载面板
    void Awake()
    {
        //添加公共面板
        GameObject go = AddPublicPanel(goPrefabPanelShop, goPublicPanelRoot);
        // Each prefab must carry the component fetched here, or the property stays null and
        // GetPanels or HideAllPanel later return or dereference null. Running this in Awake means
        // the panels exist before any Start runs, for example before the main menu wires its Start
        // button to LoginShop.
        PanelLoginShop = go.GetComponent<PanelShop>();
        go = AddPublicPanel(goPrefabPanelExitGame, goPublicPanelRoot);
        PanelLoginExitGame = go.GetComponent<PanelExitGame>();
        go = AddPublicPanel(goPrefabPanelLoading, goPublicPanelRoot);
        PanelLoginLoading = go.GetComponent<PanelLoading>();
        go = AddPublicPanel(goPrefabPanelRate, goPublicPanelRoot);
        PanelLoginRate = go.GetComponent<PanelRate>();
        go = AddPublicPanel(goPrefabPanelSkillUpgrade, goPublicPanelRoot);
        PanelLoginSkillUpgrade = go.GetComponent<PanelSkillUpgrade>();
        go = AddPublicPanel(goPrefabPanelToast, goPublicPanelRoot);
        // The toast panel is built and returned by GetPanels like the others, but HideAllPanel
        // leaves it untouched.
        PanelLoginToast = go.GetComponent<PanelToast>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override List<PanelBase> GetPanels(PanelStack panelStack)
    {
        // A new list is built on each call and holds at most one panel; any PanelStack value
        // without a case here returns an empty list.
        List<PanelBase> list = new List<PanelBase>();
        switch (panelStack)
        {
            case PanelStack.LoginMain:
                list.Add(panelLoginMainUI);
                break;
            case PanelStack.LoginShop:
                list.Add(PanelLoginShop);
                break;
            case PanelStack.LoginExit:
                list.Add(PanelLoginExitGame);
                break;
            case PanelStack.LoginLoading:
                list.Add(PanelLoginLoading);
                break;
            case PanelStack.LoginRate:
                list.Add(PanelLoginRate);
                break;
            case PanelStack.LoginSkillUpgrade:
                list.Add(PanelLoginSkillUpgrade);
                break;
            case PanelStack.LoginSelectLang:
                list.Add(panelLoginSelectLang);
                break;
            case PanelStack.LoginToast:
                list.Add(PanelLoginToast);
                break;
        }

        return list;
    }

    public override void HideAllPanel()
    {
        // PanelLoginToast is not hidden here, so a toast on screen stays as it is while every
        // other login panel is hidden.
        panelLoginMainUI.Hide();
        panelLoginSelectLang.Hide();

        //公共面板
        PanelLoginShop.Hide();
        PanelLoginExitGame.Hide();
        PanelLoginLoading.Hide();
        PanelLoginRate.Hide();
        PanelLoginSkillUpgrade.Hide();
    }
}
