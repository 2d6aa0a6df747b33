// Stand-in for NGUI's UITweener: plays a tween once, forward, over duration seconds of unscaled
// time, then disables itself and calls its finished callback. Subclasses apply the factor.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float mFactor;
    private EventDelegate.Callback mOnFinished;

    protected void Update()
    {
        mFactor += duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        if (mFactor >= 1f)
        {
            mFactor = 1f;
            Sample(mFactor, true);
            enabled = false;
            if (mOnFinished != null)
            {
                mOnFinished();
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Goes back to the start of the tween and applies it.
    /// </summary>
    public void ResetToBeginning()
    {
        mFactor = 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Plays the tween from where it is.
    /// </summary>
    public void PlayForward()
    {
        enabled = true;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Sets the one callback called when the tween finishes.
    /// </summary>
    public void SetOnFinished(EventDelegate.Callback del)
    {
        mOnFinished = del;
    }

    private void Sample(float factor, bool isFinished)
    {
        OnUpdate(factor, isFinished);
    }

    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }
}
