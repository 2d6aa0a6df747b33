/*
 * Widens the crosshair as shots add spread and shrinks it back over time. It also turns red while
 * the aim ray rests on an enemy. ShotToDropAccuracy adds spread, Update decays and redraws it, and
 * OnAimHit sets the colour flag.
 */
using UnityEngine;

public class WidgetCrossHair : WidgetBase 
{
    public WidgetAimBase widgetAimBase;
	public UISprite crossHair;
    public Color normalColor = Color.white;
    public Color aimColor = Color.red;
	// 最大精度
	public float dropAccuracyMax = 50f;
	// 单发精度
	public float dropAccuracyOneShot = 6f;
	// 精度恢复
	public float recoverAccuracy = 3f;
	
	// 是否启用准星
    public bool IsCrossHairEnable {get; set; }
	// 是否红色
    public bool IsCrossHairRed { get; set; }
    public int CrossHairBaseWidth { get; set; }
    public float DropAccuracyMax { get { return dropAccuracyMax; } set { dropAccuracyMax = value; } }
    public float DropAccuracyCurrent { get; set; }
    public float DropAccuracyOneShot { get { return dropAccuracyOneShot; } set { dropAccuracyOneShot = value; } }
    public float RecoverAccuracy { get { return recoverAccuracy; } set { recoverAccuracy = value; } }

    private void Awake()
    {
    }

    private void Start()
    {
        LoadAccuracy();
        widgetAimBase.OnAimHit += OnAimHit;
    }

    private void OnDestroy()
    {
        widgetAimBase.OnAimHit -= OnAimHit;
    }

    private void Update()
    {
        ShakeCrossHair();
    }

    private void LoadAccuracy()
    {
        // The base width is read once from the sprite, before any spread is added.
        CrossHairBaseWidth = crossHair.width;
    }

    public void ShotToDropAccuracy()
    {
        // Spread accumulates per shot and is capped. With the defaults of 6 per shot and a max of
        // 50, nine quick shots give 50 rather than 54.
        DropAccuracyCurrent += DropAccuracyOneShot;
        if (DropAccuracyCurrent > DropAccuracyMax)
        {
            DropAccuracyCurrent = DropAccuracyMax;
        }
    }

    private void ShakeCrossHair()
    {
        // Each frame moves spread a fraction RecoverAccuracy × deltaTime toward zero. At 3 and 60
        // fps that is 5% per frame, so 50 becomes 47.5.
        DropAccuracyCurrent = Mathf.Lerp(DropAccuracyCurrent, 0, RecoverAccuracy * Time.deltaTime);
        // Flooring means any spread below 1 adds no width.
        crossHair.width = Mathf.FloorToInt(DropAccuracyCurrent) + CrossHairBaseWidth;
        if (IsCrossHairRed)
        {
            crossHair.color = aimColor;
        }
        else
        {
            crossHair.color = normalColor;
        }
        // IsCrossHairEnable defaults to false, so the crosshair stays hidden until something
        // enables it.
        crossHair.gameObject.SetActive(IsCrossHairEnable);
    }

    private void OnAimHit(bool isHit, RaycastHit hit)
    {
        if (isHit)
        {
            IsCrossHairRed = WidgetAimBase.IsHitEnemy(hit);
        }
        else
        {
            IsCrossHairRed = false;
        }
    }
}
