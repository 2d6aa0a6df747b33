/*
 * Drives the crosshair widget from the player's state. Start finds the player through the main
 * camera's CameraControl and subscribes to the OnFireShot event of every weapon in weaponOrder, so
 * each shot calls the widget's ShotToDropAccuracy. Update sets the widget's visibility each frame.
 * OnDestroy removes the subscriptions.
 */
using UnityEngine;

public class PanelAimCrossHair : PanelBase
{
    //瞄准
    public WidgetAimBase widgetAimBase;
    //准星
    public WidgetCrossHair widgetCrossHair;

    GameObject goPlayer;
    FPSPlayer fpsPlayer;


    // Use this for initialization
    void Start()
    {
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();

        // Every weapon in weaponOrder is subscribed, not only the current one, so switching
        // weapons needs no new subscription.
        foreach (GameObject goWeapon in fpsPlayer.PlayerWeaponsComponent.weaponOrder)
        {
            goWeapon.GetComponent<WeaponBehavior>().OnFireShot += OnFireShot;
        }
    }

    void OnDestroy()
    {
        foreach (GameObject goWeapon in fpsPlayer.PlayerWeaponsComponent.weaponOrder)
        {
            // Unity's overloaded null check skips weapon objects that were destroyed before this
            // panel.
            if (goWeapon != null)
            {
                goWeapon.GetComponent<WeaponBehavior>().OnFireShot -= OnFireShot;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateCrosshair();
    }

    //==============================准星处理========================
    void UpdateCrosshair()
    {

        // Starts false, so the crosshair is shown only when the player has crosshairs enabled and
        // the current weapon's showAimingCrosshair is set.
        bool isCrossHairEnable = false;

        if (fpsPlayer.crosshairEnabled)
        {
            //开关准星
            WeaponBehavior weaponBehavior = fpsPlayer.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent;
            //开镜模式，不允许调整准星
            if (weaponBehavior.showAimingCrosshair)
            {
                isCrossHairEnable = true;
            }

        }

        widgetCrossHair.IsCrossHairEnable = isCrossHairEnable;
    }

    public void ShotToDropAccuracy()
    {
        widgetCrossHair.ShotToDropAccuracy();
    }

    void OnFireShot()
    {
        ShotToDropAccuracy();
    }
}
