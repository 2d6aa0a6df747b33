// Stand-in for NGUI's UICamera: the touch being dispatched. The host sets these while it calls
// a UIEventListener's onClick or onPress.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The finger id of the touch being dispatched; -1 for the mouse.
    /// </summary>
    public static int currentTouchID = -1;

    /// <summary>
    /// The screen position, in pixels, of the touch being dispatched.
    /// </summary>
    public static Vector2 lastEventPosition;
}
