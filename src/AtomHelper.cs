using UnityEngine;

/// <summary>
/// Small UI helpers: alpha fades through a TweenAlpha on the object, the touch behind an NGUI
/// press, and the screen to UI position conversion.
/// </summary>
public static class AtomHelper
{
    /// <summary>
    /// Activates go and fades its alpha from 0 to 1 over seconds. The tweener is returned so the
    /// caller can set what happens when it ends.
    /// </summary>
    public static UITweener FadeIn(GameObject go, float seconds)
    {
        go.SetActive(true);
        return PlayAlpha(go, 0f, 1f, seconds);
    }

    /// <summary>
    /// Fades go's alpha from 1 to 0 over seconds; the object stays active.
    /// </summary>
    public static UITweener FadeOut(GameObject go, float seconds)
    {
        return PlayAlpha(go, 1f, 0f, seconds);
    }

    private static UITweener PlayAlpha(GameObject go, float from, float to, float seconds)
    {
        // One tweener per object, reused by later fades.
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.from = from;
        tween.to = to;
        tween.duration = seconds;
        tween.ResetToBeginning();
        tween.PlayForward();
        return tween;
    }

    /// <summary>
    /// The touch NGUI is dispatching to go: its id and screen position.
    /// </summary>
    public static DPadTouch GetTouch(GameObject go)
    {
        DPadTouch touch = new DPadTouch();
        touch.fingerId = UICamera.currentTouchID;
        touch.position = UICamera.lastEventPosition;
        return touch;
    }

    /// <summary>
    /// Screen position of the finger fingerId; the mouse position when no touch has that id (NGUI
    /// gives the mouse negative ids).
    /// </summary>
    public static Vector2 GetTouch(int fingerId)
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == fingerId)
            {
                return touch.position;
            }
        }
        return Input.mousePosition;
    }

    /// <summary>
    /// Screen pixel to UI world position, as under a UIRoot with an orthographic camera of size 1:
    /// (pixel - screen centre) * 2 / screen height. The centre maps to (0, 0) and the top edge to
    /// y = 1.
    /// </summary>
    public static Vector2 ConvertMousePosToNGUI(Vector2 screenPixel)
    {
        float scale = 2f / Screen.height;
        float x = (screenPixel.x - Screen.width * 0.5f) * scale;
        float y = (screenPixel.y - Screen.height * 0.5f) * scale;
        return new Vector2(x, y);
    }
}
