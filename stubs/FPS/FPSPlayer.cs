// Stand-in for the FPS asset's FPSPlayer: the player's hit points (kept equal to the save's Hp),
// damage, healing, death and revival, invulnerability, restarting the map, and the controller's
// side of AtomInput: each frame the buttons pressed are acted on where the stand-in can, printed
// and cleared; the move and look directions, fire held, zoom held and the aim assist's hold are
// printed when they change.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FPSPlayer : MonoBehaviour
{
    public delegate void PlayerDelegate();
    public event PlayerDelegate OnHitPain;
    public event PlayerDelegate OnDie;
    public event PlayerDelegate OnRevive;

    public float hitPoints = 0;
    public bool paused = false;
    public bool zoomed = false;
    public bool crosshairEnabled = true;
    public bool invulnerable = false;

    /// <summary>
    /// Set while the aim assist holds the camera on an enemy.
    /// </summary>
    public bool IsAimFollowing { get; set; }

    private PlayerWeapons playerWeapons;
    public PlayerWeapons PlayerWeaponsComponent
    {
        get
        {
            // Kept once found, as the asset's field is: scene teardown still reads it.
            if (ReferenceEquals(playerWeapons, null))
            {
                playerWeapons = GetComponent<PlayerWeapons>();
            }
            return playerWeapons;
        }
    }

    private Coroutine invulnerableRoutine;
    private Vector2 lastMove;
    private Vector2 lastLook;
    private bool lastFireHold;
    private bool lastZoomHold;
    private bool lastAimFollowing;

    void Start()
    {
        hitPoints = GlobalDataBase.Instance.CachedUserData.Hp;
    }

    void Update()
    {
        TakeInput();
    }

    public void ApplyDamage(float damage)
    {
        if (invulnerable || hitPoints <= 0)
        {
            return;
        }
        SetHitPoints(hitPoints - damage);
        Debug.Log("Player hit for " + damage + ", hit points " + hitPoints);

        if (OnHitPain != null)
        {
            OnHitPain();
        }
        if (hitPoints <= 0)
        {
            Debug.Log("Player died");
            if (OnDie != null)
            {
                OnDie();
            }
        }
    }

    /// <summary>
    /// Heals up to the maximum raised by the health skill; the flag is not used.
    /// </summary>
    public void HealPlayer(float healAmt, bool isHitPointMax)
    {
        float max = GlobalDataBase.Instance.GetHpMaxWithSkill(GlobalSetting.Instance.maxHp);
        SetHitPoints(Mathf.Min(hitPoints + healAmt, max));
        Debug.Log("Player healed by " + healAmt + ", hit points " + hitPoints);
    }

    /// <summary>
    /// Takes the hit points GlobalDataBase.Revive restored.
    /// </summary>
    public void Revive()
    {
        hitPoints = GlobalDataBase.Instance.CachedUserData.Hp;
        Debug.Log("Player revived, hit points " + hitPoints);
        if (OnRevive != null)
        {
            OnRevive();
        }
    }

    /// <summary>
    /// Invulnerable for the given seconds of scaled time.
    /// </summary>
    public void InvulnerableWithTime(float seconds)
    {
        if (invulnerableRoutine != null)
        {
            StopCoroutine(invulnerableRoutine);
        }
        invulnerableRoutine = StartCoroutine(InvulnerableRoutine(seconds));
    }

    IEnumerator InvulnerableRoutine(float seconds)
    {
        invulnerable = true;
        Debug.Log("Player invulnerable for " + seconds + " s");
        yield return new WaitForSeconds(seconds);
        invulnerable = false;
        invulnerableRoutine = null;
        Debug.Log("Player no longer invulnerable");
    }

    public void RestartMap()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }

    void SetHitPoints(float value)
    {
        hitPoints = Mathf.Max(0, value);
        GlobalDataBase.Instance.CachedUserData.Hp = Mathf.FloorToInt(hitPoints);
    }

    // The HUD's buttons set these flags and never clear them (only fireHold and zoomHold, which the
    // fire pad sets and clears, and the look and move directions are kept up by the UI), so each is
    // taken here for the frame it was set in.
    void TakeInput()
    {
        // The held states are printed when they change.
        if (AtomInput.moveDirection != lastMove)
        {
            lastMove = AtomInput.moveDirection;
            Debug.Log("Player move " + lastMove);
        }
        if (AtomInput.lookDirection != lastLook)
        {
            lastLook = AtomInput.lookDirection;
            Debug.Log("Player look " + lastLook);
        }
        if (AtomInput.fireHold != lastFireHold)
        {
            lastFireHold = AtomInput.fireHold;
            Debug.Log("Player fire held: " + lastFireHold);
        }
        if (AtomInput.zoomHold != lastZoomHold)
        {
            // The sights are up while zoom is held with a weapon that can zoom.
            lastZoomHold = AtomInput.zoomHold;
            WeaponBehavior weapon = PlayerWeaponsComponent.CurrentWeaponBehaviorComponent;
            zoomed = lastZoomHold && weapon != null && weapon.canZoom;
            Debug.Log("Player zoom held: " + lastZoomHold);
        }
        if (IsAimFollowing != lastAimFollowing)
        {
            lastAimFollowing = IsAimFollowing;
            Debug.Log("Player aim follow: " + lastAimFollowing);
        }

        List<string> inputs = new List<string>();

        if (AtomInput.selectWeaponPress)
        {
            inputs.Add("selectWeaponPress");
            PlayerWeaponsComponent.SelectWeapon(0);
        }
        if (AtomInput.selectNextPress)
        {
            inputs.Add("selectNextPress");
            PlayerWeaponsComponent.SelectWeapon(1);
        }
        if (AtomInput.selectPrevPress)
        {
            inputs.Add("selectPrevPress");
            PlayerWeaponsComponent.SelectWeapon(-1);
        }
        if (AtomInput.zoomPress)
        {
            inputs.Add("zoomPress");
            WeaponBehavior weapon = PlayerWeaponsComponent.CurrentWeaponBehaviorComponent;
            zoomed = weapon != null && weapon.canZoom && !zoomed;
        }

        if (AtomInput.reloadPress) inputs.Add("reloadPress");
        if (AtomInput.fireModePress) inputs.Add("fireModePress");
        if (AtomInput.jumpPress) inputs.Add("jumpPress");
        if (AtomInput.usePress) inputs.Add("usePress");
        if (AtomInput.toggleCameraDown) inputs.Add("toggleCameraDown");
        if (AtomInput.flashlightPress) inputs.Add("flashlightPress");
        if (AtomInput.holsterPress) inputs.Add("holsterPress");
        if (AtomInput.dropPress) inputs.Add("dropPress");
        if (AtomInput.bulletTimePress) inputs.Add("bulletTimePress");
        if (AtomInput.deadzonePress) inputs.Add("deadzonePress");
        if (AtomInput.helpPress) inputs.Add("helpPress");
        if (AtomInput.selectGrenPress) inputs.Add("selectGrenPress");
        if (AtomInput.crouchHold) inputs.Add("crouchHold");
        if (AtomInput.proneHold) inputs.Add("proneHold");
        if (AtomInput.sprintHold) inputs.Add("sprintHold");
        if (AtomInput.leanLeftHold) inputs.Add("leanLeftHold");
        if (AtomInput.leanRightHold) inputs.Add("leanRightHold");
        if (AtomInput.grenadeHold) inputs.Add("grenadeHold");

        if (inputs.Count == 0)
        {
            return;
        }
        Debug.Log("Player input: " + string.Join(", ", inputs));

        AtomInput.zoomPress = false;
        AtomInput.reloadPress = false;
        AtomInput.fireModePress = false;
        AtomInput.jumpPress = false;
        AtomInput.usePress = false;
        AtomInput.toggleCameraDown = false;
        AtomInput.flashlightPress = false;
        AtomInput.holsterPress = false;
        AtomInput.dropPress = false;
        AtomInput.bulletTimePress = false;
        AtomInput.deadzonePress = false;
        AtomInput.helpPress = false;
        AtomInput.selectWeaponPress = false;
        AtomInput.selectNextPress = false;
        AtomInput.selectPrevPress = false;
        AtomInput.selectGrenPress = false;
        AtomInput.crouchHold = false;
        AtomInput.proneHold = false;
        AtomInput.sprintHold = false;
        AtomInput.leanLeftHold = false;
        AtomInput.leanRightHold = false;
        AtomInput.grenadeHold = false;
    }
}
