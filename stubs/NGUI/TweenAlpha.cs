// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIWidget on its own object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget mWidget;

    /// <summary>
    /// The alpha of the widget on this object.
    /// </summary>
    public float value
    {
        get
        {
            UIWidget widget = GetWidget();
            return widget != null ? widget.alpha : 1f;
        }
        set
        {
            UIWidget widget = GetWidget();
            if (widget != null)
            {
                widget.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    /// <summary>
    /// Fades the object's widget from its current alpha to the given one over duration seconds,
    /// adding the tween if it is missing.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = go.GetComponent<TweenAlpha>();
        if (comp == null)
        {
            comp = go.AddComponent<TweenAlpha>();
        }
        comp.from = comp.value;
        comp.to = alpha;
        comp.duration = duration;
        comp.ResetToBeginning();
        comp.PlayForward();
        return comp;
    }

    private UIWidget GetWidget()
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }
        return mWidget;
    }
}
