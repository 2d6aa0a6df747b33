/*
 * A virtual joystick. On press it records the finger and its point, places the background circle
 * and knob either under the finger or at the saved rest position, and shows the pad. Each frame
 * the knob follows the finger but is held within mainBtnMoveRadius of the center.
 * AtomInput.moveDirection is set from the screen offset to the press point, with a per-axis dead
 * zone, scaling and clamping. Release zeroes movement, puts both graphics back on the center and,
 * when auto-hide is on, fades the pad out after a hold delay. Start saves the rest position and
 * hides the pad at once.
 */
using System.Collections;
using UnityEngine;



public class PanelDPadMove : PanelBase
{
    public GameObject goTouchArea;
    public GameObject goMoveBtnRoot;
    public GameObject goBgCircle;
    public GameObject goMainBtn;
    /// <summary>
    /// Per-axis dead zone, in the screen units of the touch positions, measured from the press
    /// point.
    /// </summary>
    public float moveTriggerDistance = 1.0f;
    /// <summary>
    /// Largest distance, in transform position units, that the knob may move from the circle's
    /// center.
    /// </summary>
    public float mainBtnMoveRadius = 0.4f;

    /// <summary>
    /// 是否跟随手指位置
    /// </summary>
    public bool isFollowFinger = true;

    /// <summary>
    /// 在不使用的时候是否自动隐藏
    /// </summary>
    public bool isAutoHide = true;

    /// <summary>
    /// 隐藏时间
    /// </summary>
    public float autoHideDurTime = 0.6f;

    /// <summary>
    /// Seconds to wait after release before the fade-out starts.
    /// </summary>
    public float autoHideHoldTime = 0.2f;


    public int TouchID { get; set; }

    /// <summary>
    /// 开始时候初始位置
    /// </summary>
    public Vector2 TouchPosInit { get; set; }

    /// <summary>
    /// 手指按下时候对应的位置
    /// </summary>
    public Vector2 TouchPosReady { get; set; }

    public Vector2 TouchPosCurrent { get; set; }

    public bool IsTouchReady { get; set; }

    public PanelDPControl PanelDPControl { get; set; }


    // Use this for initialization
    void Awake()
    {
        UIEventListener.Get(goTouchArea).onPress += OnTouchAreaPress;
    }

    // Use this for initialization
    void Start()
    {
        InitPosSave();
        HideMoveDPad();
    }

    void OnDestroy()
    {
        UIEventListener.Get(goTouchArea).onPress -= OnTouchAreaPress;
    }

    // Update is called once per frame
    void Update()
    {
        MoveHandler();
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

        // Uses the normal release path, so movement stops and the pad fades out as if the finger
        // had lifted.
        OnTouchAreaPress(this.goTouchArea, false);
    }

    /// <summary>
    /// 改变移动按钮的按压状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pressed"></param>
    void OnTouchAreaPress(GameObject go, bool pressed)
    {
        // Presses before PanelDPControl is assigned are ignored.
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
    }

    private void InitPosSave()
    {
        TouchPosReady = Vector2.zero;
        TouchPosCurrent = Vector2.zero;
        TouchID = -1;
        //存储初始 goMainBtn的位置
        TouchPosInit = this.goMainBtn.transform.position;
    }

    private void InitPosReset()
    {
        TouchPosReady = Vector2.zero;
        TouchPosCurrent = Vector2.zero;
        TouchID = -1;
        //恢复 goMainBtn初始位置
        goBgCircle.transform.position = TouchPosInit;
        goMainBtn.transform.position = TouchPosInit;
    }

    private void TouchStop()
    {
        Vector2 realPos = Vector2.zero;
        if (isFollowFinger)
        {
            // On release the knob snaps back onto the circle's center, which is the press point or
            // the rest position.
            realPos = AtomHelper.ConvertMousePosToNGUI(TouchPosReady);
        }
        else
        {
            realPos = TouchPosInit;
        }

        goBgCircle.transform.position = realPos;
        goMainBtn.transform.position = realPos;
        TouchID = -1;
        AtomInput.moveDirection = Vector2.zero;
        this.HideMoveDPadDelay();
    }

    private void TouchReady()
    {
        // The press point is kept in screen coordinates; it is converted only when placing
        // graphics.
        var touch = AtomHelper.GetTouch(goTouchArea);
        TouchID = touch.fingerId;
        TouchPosReady = touch.position;

        Vector2 realPos = Vector2.zero;
        if (isFollowFinger)
        {
            realPos = AtomHelper.ConvertMousePosToNGUI(TouchPosReady);
        }
        else
        {
            realPos = TouchPosInit;
        }

        goBgCircle.transform.position = realPos;
        goMainBtn.transform.position = realPos;
        this.ShowMoveDPad();
    }

    private void MoveHandler()
    {
        if (!IsTouchReady)
        {
            return;
        }

        TouchPosCurrent = AtomHelper.GetTouch(TouchID);

        Vector2 touchPosCurrentForNGUI = AtomHelper.ConvertMousePosToNGUI(TouchPosCurrent);
        Vector2 replacePos = Vector2.zero;
        // This center is used only for the knob's position. moveDirection below is always measured
        // from the screen press point, even when isFollowFinger is false.
        if (isFollowFinger)
        {
            replacePos = AtomHelper.ConvertMousePosToNGUI(TouchPosReady);
        }
        else
        {
            replacePos = TouchPosInit;
        }

        Vector2 bgCircleDistanceVector = touchPosCurrentForNGUI - replacePos;
        // With radius 0.4 and an offset of (0.3,0.4), the magnitude is 0.5, so the knob is placed
        // at center + (0.24,0.32), on the rim in the finger's direction.
        if (bgCircleDistanceVector.magnitude > this.mainBtnMoveRadius)
        {
            Vector2 goMainMoveVector = bgCircleDistanceVector.normalized * this.mainBtnMoveRadius;
            goMainBtn.transform.position = replacePos + goMainMoveVector;
        }
        else
        {
            goMainBtn.transform.position = touchPosCurrentForNGUI;
        }


        //滑屏幕的距离变化
        AtomInput.moveDirection = TouchPosCurrent - TouchPosReady;
        // Each axis is handled separately: dx 0.5 is under 1 and becomes 0; dx 30 gives 30/75 =
        // 0.4; dx 150 gives 2, clamped to 1.
        if (Mathf.Abs(AtomInput.moveDirection.x) < this.moveTriggerDistance)
        {
            AtomInput.moveDirection.x = 0;
        }
        else
        {
            AtomInput.moveDirection.x = Mathf.Clamp((AtomInput.moveDirection.x) / 75f, -1f, 1f);
            // This flag is only ever set here, never cleared.
            AtomInput.IsAimMoveChanged = true;
        }

        if (Mathf.Abs(AtomInput.moveDirection.y) < this.moveTriggerDistance)
        {
            AtomInput.moveDirection.y = 0;
        }
        else
        {
            AtomInput.moveDirection.y = Mathf.Clamp((AtomInput.moveDirection.y) / 75f, -1f, 1f);
            AtomInput.IsAimMoveChanged = true;
        }
    }


    #region 淡入淡出

    /// <summary>
    /// 显示移动摇杆
    /// </summary>
    private void ShowMoveDPad()
    {
        // Cancels a pending delayed fade, so pressing again during the hold time keeps the pad
        // visible.
        StopCoroutine("MoveDPadFadeOut");
        
        TweenAlpha tween = goMoveBtnRoot.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = goMoveBtnRoot.AddComponent<TweenAlpha>();
        }
        // Disabling any running alpha tween stops it from overriding the full alpha set below.
        tween.enabled = false;
        UIWidget uiWidget = goMoveBtnRoot.GetComponent<UIWidget>();
        uiWidget.alpha = 1;
    }

    /// <summary>
    /// 隐藏移动摇杆
    /// </summary>
    private void HideMoveDPad()
    {
        if (this.isAutoHide)
        {
            UIWidget uiWidget = goMoveBtnRoot.GetComponent<UIWidget>();
            // Hides instantly with no tween; it is used at start-up.
            uiWidget.alpha = 0;
        }
    }

    /// <summary>
    /// 移动摇杆延时隐藏
    /// </summary>
    private void HideMoveDPadDelay()
    {
        if (this.isAutoHide)
        {
            StartCoroutine("MoveDPadFadeOut");
        }
    }

    /// <summary>
    /// 移动区域淡出
    /// </summary>
    /// <returns></returns>
    private IEnumerator MoveDPadFadeOut()
    {
        yield return new WaitForSeconds(this.autoHideHoldTime);
        // The fade begins only after autoHideHoldTime and lasts autoHideDurTime.
        AtomHelper.FadeOut(this.goMoveBtnRoot, this.autoHideDurTime);
    }


    #endregion

}
