/*
 * A full-screen mask that fades and notifies listeners when it finishes. PlayerFadeIn calls
 * AtomHelper.FadeOut on the panel root, then deactivates the root after OnFadeInDone has run.
 * PlayerFadeOut calls AtomHelper.FadeIn and leaves the root active. Reason is stored before each
 * fade so handlers such as PanelDie can tell why it happened.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class PanelFadeMask : PanelBase
{
    public enum FadeReason
    {
        None,
        PlayerDie, //玩家死亡
        PlayerWin //玩家胜利
    }

    public delegate void ActionDelegate();

    public ActionDelegate OnFadeInDone;
    public ActionDelegate OnFadeOutDone;


    public FadeReason Reason { get; set; }

    public float DureTime { get; set; }

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayerFadeIn(float time, FadeReason reason = FadeReason.None)
    {
        // Set before the fade starts, so the completion callbacks can read this call's reason.
        Reason = reason;
        DureTime = time;
        GameObject goFadeRoot = GetPanelRoot();
        // With no panel root, no fade runs and neither callback fires.
        if (goFadeRoot != null)
        {
            AtomHelper.FadeOut(goFadeRoot, time).SetOnFinished(PlayerFadeInDone);
        }
    }

    public void PlayerFadeOut(float time, FadeReason reason = FadeReason.None)
    {
        Reason = reason;
        DureTime = time;
        GameObject goFadeRoot = GetPanelRoot();
        if (goFadeRoot != null)
        {
            AtomHelper.FadeIn(goFadeRoot, time).SetOnFinished(PlayerFadeOutDone);
        }
    }

    void PlayerFadeInDone()
    {
        Debug.Log("玩家淡入完成！");
        if (OnFadeInDone != null)
        {
            OnFadeInDone();
        }
        GameObject goFadeRoot = GetPanelRoot();
        if (goFadeRoot != null)
        {
            // Deactivated only after listeners have run; the fade-out path never deactivates it.
            goFadeRoot.SetActive(false);
        }
    }

    void PlayerFadeOutDone()
    {
        Debug.Log("玩家淡出完成！");
        if (OnFadeOutDone!=null)
        {  
            OnFadeOutDone();
        }
    }
}
