/*
 * Page navigation as a stack of PanelStack values: ShowNextPanel queues a deferred push that hides
 * the current top's panels and shows the new one, BackPrevPanel pops and reveals what lies below,
 * and bgStack is the fallback whenever the stack empties. Subclasses map each PanelStack to
 * concrete panels by overriding GetPanels and clear the screen through HideAllPanel. Dialogs are
 * shown over the current page without being pushed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelStackBase : PanelBase
{
    public PanelStack bgStack;
    private List<PanelStack> panelStacks = new List<PanelStack>();

    public PanelStackBase()
    {
    }

    public List<PanelStack> PanelStacks
    {
        get { return panelStacks; }
        set { panelStacks = value; }
    }

    public PanelStack PanelStackPending { get; set; }
    public Coroutine PanelActionPending { get; set; }

    void Awake()
    {
        
    }

    void Start()
    {
    }

    void Update()
    {
        
    }

    public virtual void LoadDefaultStack()
    {
        ShowNextPanel(bgStack);
    }

    /// <summary>
    /// Only one push can be pending: a new call stops the queued coroutine, so the last request
    /// wins. When the action runs and the requested value is already on top, it is shown again
    /// without a second entry; for example, [Main, Shop] plus Shop stays [Main, Shop].
    /// </summary>
    public void ShowNextPanel(PanelStack panelStack)
    {
        if (PanelActionPending != null)
        {
            Debug.LogWarning("覆盖排队中panel=" + panelStack + "/" + PanelStackPending);
            GlobalSetting.Instance.StopCoroutine(PanelActionPending);
            PanelActionPending = null;
        }
        PanelStackPending = panelStack;
        PanelActionPending = GlobalSetting.Instance.DelayDoAction(delegate()
        {
            PanelStackPending = PanelStack.None;
            PanelActionPending = null;
            if (PanelStacks.Count > 0)
            {
                PanelStack currentPanelStack = GetTopPanelStack();
                if (currentPanelStack == panelStack)
                {
                    ShowPanel(panelStack);
                    return;
                }
            }
            HideTopPanels();
            PanelStacks.Add(panelStack);
            ShowPanel(panelStack);
        });
    }

    /// <summary>
    /// Unlike ShowNextPanel, the pop and reveal happen immediately. For example, [Main, Shop]
    /// becomes [Main] with Shop's panels hidden and Main's shown, while [Main] alone becomes empty
    /// and bgStack is then pushed through the deferred path.
    /// </summary>
    public void BackPrevPanel()
    {
        if (PanelStacks.Count == 0)
        {
            ShowNextPanel(bgStack);
            return;
        }
        HideTopPanels();
        PanelStacks.RemoveAt(PanelStacks.Count - 1);
        if (PanelStacks.Count == 0)
        {
            Debug.Log("主页面中无法再返回上一个页面，默认显示最底部页面！");
            ShowNextPanel(bgStack);
            return;
        }
        PanelStack panelStack = GetTopPanelStack();
        ShowPanel(panelStack);
    }

    public PanelStack GetTopPanelStack()
    {
        if (PanelStacks.Count == 0)
        {
            return PanelStack.None;
        }
        return PanelStacks[PanelStacks.Count - 1];
    }

    List<PanelBase> GetTopPanels()
    {
        if (PanelStacks.Count == 0)
        {
            return new List<PanelBase>();
        }
        PanelStack panelStack = GetTopPanelStack();
        return GetPanels(panelStack);
    }

    public virtual List<PanelBase> GetPanels(PanelStack panelStack)
    {
        List<PanelBase> panels = new List<PanelBase>();
        return panels;
    }

    /// <summary>
    /// HideAllPanel runs first so panels from other stack values are cleared before the requested
    /// ones enter with panelData.
    /// </summary>
    void ShowPanel(PanelStack panelStack, object panelData = null)
    {
        HideAllPanel();
        List<PanelBase> panels = GetPanels(panelStack);
        foreach (PanelBase panel in panels)
        {
            panel.ShowEnter(panelData);
        }
    }

    void HideTopPanels()
    {
        List<PanelBase> topPanels = GetTopPanels();
        foreach (PanelBase panel in topPanels)
        {
            panel.HideEnter();
        }
    }

    public virtual void HideAllPanel()
    {

    }

    /// <summary>
    /// Deferred like ShowNextPanel but neither tracked nor pushed, so the top entry and IsInPanel
    /// are unchanged; HideDialog, by contrast, hides immediately.
    /// </summary>
    public virtual void ShowDialog(PanelStack panelStack, object panelData = null)
    {
        GlobalSetting.Instance.DelayDoAction(delegate()
        {
            List<PanelBase> panels = GetPanels(panelStack);
            foreach (PanelBase panel in panels)
            {
                panel.ShowEnter(panelData);
            }
        });
    }

    public virtual void HideDialog(PanelStack panelStack)
    {
        List<PanelBase> panels = GetPanels(panelStack);
        foreach (PanelBase panel in panels)
        {
            panel.HideEnter();
        }
    }

    public bool IsInPanel(PanelStack inPanelStack)
    {
        return inPanelStack == GetTopPanelStack();
    }

    /// <summary>
    /// The copy is parented, reset to unit scale at the parent's origin and left inactive until
    /// shown.
    /// </summary>
    public GameObject AddPublicPanel(GameObject panelPrefab, GameObject panelParent)
    {
        GameObject go = Instantiate(panelPrefab);
        go.transform.parent = panelParent.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(false);
        return go;
    }
}
