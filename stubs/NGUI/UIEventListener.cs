// Stand-in for NGUI's UIEventListener: the click and press handlers of a UI object; the host
// calls them when it dispatches a touch.
using System;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    [NonSerialized]
    public VoidDelegate onClick;
    [NonSerialized]
    public BoolDelegate onPress;

    /// <summary>
    /// The object's listener, added the first time it is asked for.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
