/*
 * Connects the look, fire and move pads: Start gives each pad a reference back to this panel, and
 * the public methods forward to the matching pad. Fire-button changes notify OnFireBtnPress and
 * then set AtomInput.fireHold.
 */
using UnityEngine;

public class DPadTouch
{
    public Vector2 position { get; set; }
    public int fingerId { get; set; }
}

public class PanelDPControl : PanelBase
{
    public delegate void DPadChangedDelegate();
    public delegate void FireBtnDelegate(GameObject go, bool pressed);

    public FireBtnDelegate OnFireBtnPress;

    public PanelDPadLook lookDPad;
    public PanelDPadFire fireDPad;
    public PanelDPadMove moveDPad;

    //将点击位置转移到摇杆位置
    public void ChangeFirePos(Vector2 nguiPos)
    {
        fireDPad.ChangeFirePos(nguiPos);
    }

    void Start()
    {
        // Each pad receives this panel as its back-reference.
        lookDPad.PanelDPControl = this;
        fireDPad.PanelDPControl = this;
        moveDPad.PanelDPControl = this;
    }

    void Update()
    {

    }

    /// <summary>
    /// Resets the fire and move pads; the look pad is not reset here.
    /// </summary>
    public void BreakInput()
    {
        fireDPad.BreakInput();
        moveDPad.BreakInput();
    }

    /// <summary>
    /// The optional listener is notified first, then AtomInput.fireHold is set to the same pressed
    /// state.
    /// </summary>
    public void ChangeFireBtn(GameObject go, bool pressed)
    {
        if (OnFireBtnPress != null)
        {
            OnFireBtnPress(go, pressed);
        }
        AtomInput.fireHold = pressed;
    }

    public bool IsInLookRect(Vector2 nguiPos)
    {
        return lookDPad.IsInLookRect(nguiPos);
    }

    public void SmoothLookStart()
    {
        lookDPad.SmoothLookStart();
    }

    public void SmoothLookEnd()
    {
        lookDPad.SmoothLookEnd();
    }

    public void FireLookBegin(Vector2 touchPosCurrent)
    {
        lookDPad.FireLookBegin(touchPosCurrent);
    }

    public void ChangeLookPos(Vector2 touchPosCurrent)
    {
        lookDPad.ChangeLookPos(touchPosCurrent);
    }
}
