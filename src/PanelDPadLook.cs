/*
 * Turns a drag in a touch area into per-frame camera deltas written to AtomInput.lookDirection. On
 * press it stores the finger and its point and arms a short smoothing window. Each frame,
 * ChangeLookPos measures the movement since the previous frame, scales it by the user's
 * sensitivity, divides it by the pixel sensitivities (more heavily during smoothing), clamps it
 * and moves the reference forward. PanelDPadFire drives the same ChangeLookPos, SmoothLook and
 * FireLookBegin methods through PanelDPControl. LookBounds is measured one frame after Start and
 * is then used by IsInLookRect.
 */
using System;
using System.Collections;
using UnityEngine;




public class PanelDPadLook : PanelBase
{
    public GameObject goTouchArea;

    /// <summary>
    /// Divisors for the horizontal and vertical deltas; larger values give less look per pixel.
    /// </summary>
    public static float pixelSensitivityX = 4.5f;

    public static float pixelSensitivityY = 3.6f;


    /// <summary>
    /// Number of upcoming frames with movement that still use the damped factors; it counts down
    /// only on frames where the finger moved.
    /// </summary>
    public int SmoothStartLookCount { get; set; }

    public int TouchID { get; set; }

    public Bounds LookBounds { get; set; }

    public Vector2 TouchPosOffset { get; set; }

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
    }

    void OnDestroy()
    {
        UIEventListener.Get(goTouchArea).onPress -= OnTouchAreaPress;
    }

    // Update is called once per frame
    void Update()
    {
        LookHandler();
    }

    public bool IsInLookRect(Vector2 nguiPos)
    {
        // Uses the bounds' own center z, so only x and y decide containment.
        return LookBounds.Contains(new Vector3(nguiPos.x, nguiPos.y, LookBounds.center.z));
    }



    /// <summary>
    /// 拉镜头平滑开始
    /// </summary>
    public void SmoothLookStart()
    {
        SmoothStartLookCount = 4;
    }

    /// <summary>
    /// 拉镜头平滑结束
    /// </summary>
    public void SmoothLookEnd()
    {
        SmoothStartLookCount = 0;
    }

    /// <summary>
    /// 射击视角开始
    /// </summary>
    /// <param name="touchPosCurrent"></param>
    public void FireLookBegin(Vector2 touchPosCurrent)
    {
        // Moving the reference here makes the next delta start at zero instead of jumping by the
        // whole drag so far.
        TouchPosOffset = touchPosCurrent;
    }

    /// <summary>
    /// 镜头位置改变
    /// </summary>
    /// <param name="touchPosCurrent"></param>
    public void ChangeLookPos(Vector2 touchPosCurrent)
    {
        // The components are compared exactly; a frame with no movement writes a zero direction,
        // so the camera stops while the finger rests.
        if (TouchPosOffset.x != touchPosCurrent.x || TouchPosOffset.y != touchPosCurrent.y)
        {
            AtomInput.IsAimLookChanged = true;

            // With OpSensitive 0.05 the result is 0.55, which is not above 0.6 and is kept. With
            // 0.2 it becomes 0.2*1.5+0.5 = 0.8, so the steeper curve starts above 0.1.
            float realSen = GlobalDataBase.Instance.CachedUserData.OpSensitive + 0.5f;
            if (realSen > 0.6f)
            {
                realSen = GlobalDataBase.Instance.CachedUserData.OpSensitive * 1.5f + 0.5f;
            }

            float factor_x = 1.0f;
            float factor_y = 1.0f;
            if (SmoothStartLookCount > 0)
            {
                SmoothStartLookCount--;
                factor_x = 8.0f;
                factor_y = 5.0f;
            }

            // A 9-pixel x move with realSen 0.8 gives 9*0.8/4.5 = 1.6. During smoothing it gives
            // 9*0.8/(4.5*8) = 0.2. Each axis is clamped to ±16.5.
            AtomInput.lookDirection = new Vector2(Mathf.Clamp((touchPosCurrent.x - TouchPosOffset.x) * realSen / (pixelSensitivityX * factor_x), -16.5f, 16.5f), Mathf.Clamp((touchPosCurrent.y - TouchPosOffset.y) * realSen / (pixelSensitivityY * factor_y), -16.5f, 16.5f));

            // The reference advances every moving frame, so deltas are per frame, not measured
            // from the press point.
            TouchPosOffset = touchPosCurrent;


        }
        else
        {
            AtomInput.lookDirection = Vector2.zero;
        }
    }




    /// <summary>
    /// 改变视角区域按钮的按压状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pressed"></param>
    void OnTouchAreaPress(GameObject go, bool pressed)
    {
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
        TouchPosOffset = Vector2.zero;
        TouchID = -1;
        // Until the coroutine finishes, LookBounds is the default zero-size bounds.
        StartCoroutine("LoadLookBound");
    }

    public IEnumerator LoadLookBound()
    {
        // Waits one frame before measuring the widget bounds.
        yield return null;
        LookBounds = NGUIMath.CalculateAbsoluteWidgetBounds(goTouchArea.transform);
    }

    private void InitPosReset()
    {
        TouchPosOffset = Vector2.zero;
        TouchID = -1;
    }

    private void TouchReady()
    {
        var touch = AtomHelper.GetTouch(goTouchArea);

        TouchID = touch.fingerId;
        TouchPosOffset = touch.position;

        this.SmoothLookStart();
    }

    private void TouchStop()
    {
        TouchID = -1;
        AtomInput.lookDirection = Vector2.zero;

        this.SmoothLookEnd();
    }

    private void LookHandler()
    {
        if (!IsTouchReady)
        {
            return;
        }

        var touchPosCurrent = AtomHelper.GetTouch(TouchID);

        this.ChangeLookPos(touchPosCurrent);

        Vector2 touchPosCurrentForNGUI = AtomHelper.ConvertMousePosToNGUI(touchPosCurrent);
        // Dragging in the look area also passes the point to PanelDPControl.ChangeFirePos.
        this.PanelDPControl.ChangeFirePos(touchPosCurrentForNGUI);

    }

}
