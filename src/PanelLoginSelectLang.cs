/*
 * Language selection panel whose OK button loads the battle scene straight away through
 * GlobalSetting.LoadSceneBattle(false); entering the panel calls Refresh, which does nothing.
 */
using UnityEngine;

public class PanelLoginSelectLang : PanelBase
{
    public GameObject goBtnOk;

    private void Start()
    {
        if (goBtnOk != null)
        {
            UIEventListener.Get(goBtnOk).onClick += OnBtnOkClick;
        }
    }

    private void OnDestroy()
    {

    }

    void Update()
    {
    }

    //进入该面板时
    public override void OnPanelEnter()
    {
        Debug.Log("进入语言选择页面");

        Refresh();
    }

    public void Refresh()
    {
        
    }

    private void OnBtnOkClick(GameObject go)
    {
        //直接进入游戏
        GlobalSetting.Instance.LoadSceneBattle(false);
    }

}
