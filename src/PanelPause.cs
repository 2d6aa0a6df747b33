/*
 * Pause menu for the battle: entering it pauses the battle, shows developer-only buttons when
 * develop mode is on, and syncs the sound toggle and sensitivity bar with CachedUserData. Option
 * buttons and the sensitivity bar write into CachedUserData and then call ChangeOption, while
 * OnOptionChanged, subscribed to the matching global event, pushes the stored values back onto
 * AudioListener and the widgets. Other buttons resume, restart, leave for the login scene or act
 * on the player found through the main camera.
 */
using UnityEngine;

public class PanelPause : PanelBase
{
    // 游戏对象
    public GameObject goBtnResume;
    public GameObject goBtnRestart;
    public GameObject goBtnExit;
    public GameObject goBtnGetALLWeapon;
    public GameObject goBtnInvulnerable;
    public GameObject goBtnReset;
    public GameObject goBtnSound;

    public GameObject goSoundListener;

    /// <summary>
    /// Sensitivity bar; its value is written to OpSensitive only when a drag finishes.
    /// </summary>
    public UIProgressBar touchSensitive;

    private GameObject goPlayer;
    private FPSPlayer fpsPlayer;

    void Start()
    {
        if (goBtnResume != null)
        {
            UIEventListener.Get(goBtnResume).onClick += OnBtnResumeClick;
        }
        if (goBtnRestart != null)
        {
            UIEventListener.Get(goBtnRestart).onClick += OnBtnRestartClick;
        }
        if (goBtnExit != null)
        {
            UIEventListener.Get(goBtnExit).onClick += OnBtnExitClick;
        }
        if (goBtnGetALLWeapon != null)
        {
            UIEventListener.Get(goBtnGetALLWeapon).onClick += OnBtnGetALLWeaponClick;
        }
        if (goBtnInvulnerable != null)
        {
            UIEventListener.Get(goBtnInvulnerable).onClick += OnBtnInvulnerableClick;
        }
        if (goBtnReset != null)
        {
            UIEventListener.Get(goBtnReset).onClick += OnBtnResetClick;
        }
        if (goBtnSound != null)
        {
            UIEventListener.Get(goBtnSound).onClick += OnBtnSoundClick;
        }
        if (touchSensitive != null)
        {
            touchSensitive.onDragFinished += OnSensitiveBtnPan;
        }
        GlobalDataBase.Instance.OnOptionChanged += OnOptionChanged;

        // The player is resolved once from the CameraControl on the main camera, and the weapon
        // and invulnerability buttons rely on this cached FPSPlayer.
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
    }

    void OnDestroy()
    {
        if (goBtnResume != null)
        {
            UIEventListener.Get(goBtnResume).onClick -= OnBtnResumeClick;
        }
        if (goBtnRestart != null)
        {
            UIEventListener.Get(goBtnRestart).onClick -= OnBtnRestartClick;
        }
        if (goBtnExit != null)
        {
            UIEventListener.Get(goBtnExit).onClick -= OnBtnExitClick;
        }
        if (goBtnGetALLWeapon != null)
        {
            UIEventListener.Get(goBtnGetALLWeapon).onClick -= OnBtnGetALLWeaponClick;
        }
        if (goBtnInvulnerable != null)
        {
            UIEventListener.Get(goBtnInvulnerable).onClick -= OnBtnInvulnerableClick;
        }
        if (goBtnReset != null)
        {
            UIEventListener.Get(goBtnReset).onClick -= OnBtnResetClick;
        }
        if (goBtnSound != null)
        {
            UIEventListener.Get(goBtnSound).onClick -= OnBtnSoundClick;
        }
        if (touchSensitive != null)
        {
            touchSensitive.onDragFinished -= OnSensitiveBtnPan;
        }
        GlobalDataBase.Instance.OnOptionChanged -= OnOptionChanged;
    }

    void Update()
    {

    }

    public override void OnPanelEnter()
    {
        Debug.Log("进入暂停页面");
        BattleUIController.Instance.BattleStack.panelBattleComLogic.PauseGame();
        // The weapon and invulnerability buttons are shown only in develop mode, and they are set
        // both ways each time the panel is entered.
        if (GlobalSetting.Instance.isDevelopMode)
        {
            goBtnGetALLWeapon.SetActive(true);
            goBtnInvulnerable.SetActive(true);
        }
        else
        {
            goBtnGetALLWeapon.SetActive(false);
            goBtnInvulnerable.SetActive(false);
        }
        // Syncs the widgets with stored options on every entry, not only when the option event
        // fires.
        Refresh();
        GlobalGoogleAds.Instance.RefreshBanner();
    }

    public override void OnPanelHide()
    {
        Debug.Log("退出暂停页面");
    }

    /// <summary>
    /// Resume pops this page off the battle panel stack, returning to whatever page lies beneath
    /// it.
    /// </summary>
    void OnBtnResumeClick(GameObject go)
    {
        BattleUIController.Instance.BattleStack.BackPrevPanel();
    }

    void OnBtnRestartClick(GameObject go)
    {
        BattleUIController.Instance.BattleStack.panelBattleComLogic.RestartGame();
    }

    void OnBtnExitClick(GameObject go)
    {
        PlayerPrefs.SetInt("Game Type", 0);
        GlobalSetting.Instance.LoadSceneLogin(true);
    }

    void OnBtnGetALLWeaponClick(GameObject go)
    {
        fpsPlayer.PlayerWeaponsComponent.GiveAllWeaponsAndAmmo();
    }

    void OnBtnInvulnerableClick(GameObject go)
    {
        // Flips the current flag, so each click alternates between invulnerable and normal.
        bool invulnerable = fpsPlayer.invulnerable;
        fpsPlayer.invulnerable = !invulnerable;
    }

    /// <summary>
    /// Restores defaults: sound on and sensitivity 0.5, the middle of the bar's 0 to 1 range.
    /// </summary>
    void OnBtnResetClick(GameObject go)
    {
        GlobalDataBase.Instance.CachedUserData.IsSoundOn = true;
        GlobalDataBase.Instance.CachedUserData.OpSensitive = 0.5f;
        GlobalDataBase.Instance.ChangeOption();
    }

    void OnBtnSoundClick(GameObject go)
    {
        // Reads the stored flag rather than the toggle state, so the click inverts IsSoundOn and
        // the toggle is updated from IsSoundOn in OnOptionChanged.
        bool isSoundOn = GlobalDataBase.Instance.CachedUserData.IsSoundOn;
        GlobalDataBase.Instance.CachedUserData.IsSoundOn = !isSoundOn;
        GlobalDataBase.Instance.ChangeOption();
    }

    /// <summary>
    /// Writes the bar's final value after a drag; for example, a bar dragged to three quarters
    /// stores 0.75 as OpSensitive.
    /// </summary>
    void OnSensitiveBtnPan()
    {
        GlobalDataBase.Instance.CachedUserData.OpSensitive = touchSensitive.value;
        GlobalDataBase.Instance.ChangeOption();
    }

    /// <summary>
    /// Mirrors stored options onto the scene: AudioListener.pause silences or resumes all audio
    /// according to IsSoundOn, and the toggle and sensitivity bar take the stored values; each
    /// widget is skipped when unassigned.
    /// </summary>
    void OnOptionChanged()
    {
        // 音量
        if (goBtnSound != null)
        {
            if (GlobalDataBase.Instance.CachedUserData.IsSoundOn)
            {
                AudioListener.pause = false;
                goBtnSound.GetComponent<UIToggle>().value = true;
            }
            else
            {
                AudioListener.pause = true;
                goBtnSound.GetComponent<UIToggle>().value = false;
            }
        }
        // 灵敏度
        if (touchSensitive != null)
        {
            touchSensitive.value = GlobalDataBase.Instance.CachedUserData.OpSensitive;
        }
    }

    void Refresh()
    {
        OnOptionChanged();
    }
}
