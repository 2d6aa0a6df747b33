/*
 * A fire button that also steers the camera. Pressing it records the finger and starts a smoothed
 * look through PanelDPControl. Once the finger drags farther than fireLookDistance from where it
 * went down, each frame's position is fed to PanelDPControl as a look position, and the button
 * root follows the finger inside the look area. Releasing clears the finger id, the look flag and
 * AtomInput.lookDirection. When the battle UI is using the snipe scope, press and release also
 * toggle zoom and hide or show the button.
 */
using UnityEngine;


public class PanelDPadFire : PanelBase
{
    public GameObject goFireRoot;
    public GameObject goMainBtn;
    //举枪判断距离
    public float fireLookDistance = 0.5f;

    public int TouchID { get; set; }

    public Vector2 TouchPosOffset { get; set; }

    /// <summary>
    /// Becomes true on the first frame past the threshold and stays true until release, so
    /// FireLookBegin runs once per press.
    /// </summary>
    public bool IsFireLook { get; set; }

    public bool IsTouchReady { get; set; }

    public Vector2 TouchPosInit { get; set; }

    public PanelDPControl PanelDPControl { get; set; }

    // Use this for initialization
    void Awake()
    {
        UIEventListener.Get(goMainBtn).onPress += OnFireBtnPress;
    }

    // Use this for initialization
    void Start()
    {
        InitPosSave();
    }

    void OnDestroy()
    {
        UIEventListener.Get(goMainBtn).onPress -= OnFireBtnPress;
    }

    // Update is called once per frame
    void Update()
    {
        FireHandler();
    }

    /// <summary>
    /// 强制打断输入
    /// </summary>
    public void BreakInput()
    {
        if (!IsTouchReady)
        {
            return;
        }

        // Goes through the normal release path, so look input stops and PanelDPControl is told the
        // button is up.
        OnFireBtnPress(this.goMainBtn, false);
    }

    /// <summary>
    /// 改变射击位置
    /// </summary>
    /// <param name="nguiPos"></param>
    public void ChangeFirePos(Vector2 nguiPos)
    {
        // A position outside the look area is dropped, and the root stays where it last was.
        if (!this.PanelDPControl.IsInLookRect(nguiPos))
        {
            return;
        }

        goFireRoot.transform.position = nguiPos;
    }




    private void OnFireBtnPress(GameObject go, bool pressed)
    {
        // Presses that arrive before PanelDPControl is assigned are ignored and leave IsTouchReady
        // unchanged.
        if (this.PanelDPControl == null)
        {
            return;
        }

        IsTouchReady = pressed;
        if (IsTouchReady)
        {
            TouchReady();
        }
        else
        {
            TouchStop();
        }

        if (BattleUIController.Instance.BattleStack.panelBattleMainUI.IsUsingSnipe())
        {
            HandlerSnipe(pressed);
        }


        this.PanelDPControl.ChangeFireBtn(go, pressed);
    }

    private void InitPosSave()
    {
        TouchPosOffset = Vector2.zero;
        TouchID = -1;
        IsFireLook = false;
        //存储初始 FireBtn的位置
        TouchPosInit = goFireRoot.transform.position;
    }

    private void InitPosReset()
    {
        TouchPosOffset = Vector2.zero;
        TouchID = -1;
        IsFireLook = false;
        //恢复 FireBtn初始位置
        goFireRoot.transform.position = TouchPosInit;
    }

    private void TouchReady()
    {
        var touch = AtomHelper.GetTouch(goMainBtn);

        TouchID = touch.fingerId;
        // The press point is the reference for the look threshold in FireHandler.
        TouchPosOffset = touch.position;

        this.PanelDPControl.SmoothLookStart();
    }

    private void TouchStop()
    {
        TouchID = -1;
        IsFireLook = false;
        AtomInput.lookDirection = Vector2.zero;

        this.PanelDPControl.SmoothLookEnd();
    }

    private void FireHandler()
    {
        if (!IsTouchReady)
        {
            return;
        }

        var touchPosCurrent = AtomHelper.GetTouch(TouchID);

        float distance = Vector2.Distance(TouchPosOffset, touchPosCurrent);
        // For a press at (100,200), a touch at (100.4,200) is 0.4 away and does nothing; a touch
        // at (101,200) is 1 away, which is over 0.5, so look begins with its reference set to the
        // current point and starts from a zero delta.
        if (distance > fireLookDistance && !IsFireLook)
        {
            IsFireLook = true;
            this.PanelDPControl.FireLookBegin(touchPosCurrent);
        }

        if (IsFireLook)
        {
            this.PanelDPControl.ChangeLookPos(touchPosCurrent);

            // ChangeFirePos compares against NGUI bounds, so the screen touch is converted first.
            Vector2 touchPosCurrentForNGUI = AtomHelper.ConvertMousePosToNGUI(touchPosCurrent);
            this.ChangeFirePos(touchPosCurrentForNGUI);

        }
    }



    private void HandlerSnipe(bool pressed)
    {
        // Zoom is held exactly as long as the button is pressed; alpha 0 hides the button while
        // zoomed.
        AtomInput.zoomHold = pressed;

        if (pressed)
        {
            this.goFireRoot.GetComponent<UIWidget>().alpha = 0;
        }
        else
        {
            this.goFireRoot.GetComponent<UIWidget>().alpha = 1;
        }

    }


}
