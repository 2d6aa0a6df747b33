// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 and the event raised when a drag of it
// ends (the host raises it).
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    [NonSerialized]
    public OnDragFinished onDragFinished;

    private float mValue = 1f;

    /// <summary>
    /// The bar's fill, kept within 0 and 1.
    /// </summary>
    public float value
    {
        get
        {
            return mValue;
        }
        set
        {
            mValue = Mathf.Clamp(value, 0f, 1f);
        }
    }
}
