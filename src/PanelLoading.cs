/*
 * Loading page with no behaviour beyond PanelBase showing and hiding.
 */
using UnityEngine;

public class PanelLoading : PanelBase
{
    public PanelLoading()
    {
    }

    void Start()
    {

    }

    void OnDestroy()
    {

    }

    void Update()
    {

    }
}
