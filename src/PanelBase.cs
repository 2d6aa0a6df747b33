/*
 * Base for switchable UI pages: ShowEnter stores optional data, activates goPanelRoot and runs the
 * OnPanelEnter hook, while HideEnter deactivates it and runs OnPanelHide.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{
    public GameObject goPanelRoot;

    public PanelBase()
    {
    }

    /// <summary>
    /// Only the base hooks set this flag, so an override that skips the base call leaves it
    /// unchanged.
    /// </summary>
    public bool IsInPanel { get; set; }
    public object PanelData { get; set; }

    void Start()
    {
    }

    void Update()
    {

    }

    public virtual void OnPanelEnter()
    {
        IsInPanel = true;
    }

    public virtual void OnPanelHide()
    {
        IsInPanel = false;
    }

    /// <summary>
    /// Data is assigned before Show and OnPanelEnter so overrides can read PanelData while
    /// entering.
    /// </summary>
    public void ShowEnter(object panelData = null)
    {
        PanelData = panelData;
        Show();
        OnPanelEnter();
    }

    public void HideEnter()
    {
        Hide();
        OnPanelHide();
    }

    public virtual void Show()
    {
        GetPanelRoot().SetActive(true);
    }

    public virtual void Hide()
    {
        GetPanelRoot().SetActive(false);
    }

    public GameObject GetPanelRoot()
    {
        if (goPanelRoot != null)
        {
            return goPanelRoot;
        }
        Debug.Log("用于切页显示的页面必须设定goPanelRoot!");
        return null;
    }
}
