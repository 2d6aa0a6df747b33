using UnityEngine;

/// <summary>
/// Input state shared between the touch HUD and the FPS controller. The HUD buttons and pads set
/// the press and hold flags, the move and look pads set the directions, and the controller reads
/// them each frame. The two Is*Changed flags tell the aim assist that the player moved or looked
/// since it last checked.
/// </summary>
public static class AtomInput
{
    public static Vector2 moveDirection;
    public static Vector2 lookDirection;

    public static bool fireHold;
    public static bool zoomHold;
    public static bool zoomPress;
    public static bool reloadPress;
    public static bool fireModePress;
    public static bool jumpPress;
    public static bool crouchHold;
    public static bool proneHold;
    public static bool sprintHold;
    public static bool leanLeftHold;
    public static bool leanRightHold;
    public static bool usePress;
    public static bool toggleCameraDown;
    public static bool grenadeHold;
    public static bool flashlightPress;
    public static bool holsterPress;
    public static bool dropPress;
    public static bool bulletTimePress;
    public static bool deadzonePress;
    public static bool helpPress;
    public static bool selectWeaponPress;
    public static bool selectNextPress;
    public static bool selectPrevPress;
    public static bool selectGrenPress;

    public static bool IsAimMoveChanged { get; set; }
    public static bool IsAimLookChanged { get; set; }
}
