/*
 * Holds the battle-level controls: pause, resume, restart and starting a new day. It also writes
 * weapon ammo back to the archive database. That save runs on pause and whenever GlobalDataBase
 * raises OnAppChanged. Pausing and resuming work through Time.timeScale and fpsPlayer.paused.
 */
using UnityEngine;

public class PanelBattleComLogic : PanelBase
{
    GameObject goPlayer;
    FPSPlayer fpsPlayer;
    WaveManager waveManager;

    // Use this for initialization
    void Start()
    {

        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
        waveManager = Object.FindObjectOfType<WaveManager>();

        // The subscription to the GlobalDataBase singleton is paired with the removal in
        // OnDestroy, so a destroyed panel is not called back.
        GlobalDataBase.Instance.OnAppChanged += OnAppChanged;
    }

    void OnDestroy()
    {
        GlobalDataBase.Instance.OnAppChanged -= OnAppChanged;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool IsPaused()
    {
        return fpsPlayer.paused;
    }

    public void PauseGame()
    {
        Debug.Log("暂停游戏");
        // Pending input is broken off before the pause flag is set.
        BattleUIController.Instance.panelStack.panelDPControl.BreakInput();
        fpsPlayer.paused = true;
        // A time scale of zero freezes scaled time, which stops physics and time-based movement
        // while paused.
        Time.timeScale = 0;

        //同步战斗数据到数据库
        SyncBattleCacheToDB();
    }

    public void ResumeGame()
    {
        Debug.Log("返回游戏");
        Time.timeScale = 1;
        fpsPlayer.paused = false;
    }

    public void RestartGame()
    {
        Debug.Log("重启游戏");
        // The time scale is reset first, so a restart issued from the pause menu does not leave
        // the reloaded map frozen at zero.
        Time.timeScale = 1;
        fpsPlayer.RestartMap();
    }

    //进入第N天
    public void EnterDay()
    {
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleMain);
        // The main battle panel is shown under a three-second fade-in. The weapon refresh, an
        // eight-second invulnerability window and the mercenary update follow half a second later.
        BattleUIController.Instance.panelStack.panelFadeMask.PlayerFadeIn(3, PanelFadeMask.FadeReason.None);
        GlobalSetting.Instance.DelayDoActionWithTime(delegate()
        {
            Debug.Log("刷新武器");
            //刷新武器
            fpsPlayer.PlayerWeaponsComponent.UpdateWeaponsCategory();
            fpsPlayer.PlayerWeaponsComponent.UpdateDefaultWeapon();

            //在无敌模式下玩家不会被砍死
            fpsPlayer.InvulnerableWithTime(8);

            waveManager.UpdateMerc();

        }, 0.5f);
    }
    //=======================数据处理=========================
    //当程序失去焦点时
    void OnAppChanged()
    {
        SyncBattleCacheToDB();
    }

    //同步缓存中的数据到数据库
    //温馨提示：没抽象成GlobalDataBase类中的方法是因为这里有GameObject之类的类型，不方便
    public void SyncBattleCacheToDB()
    {
        //脏数据
        if (GlobalDataBase.Instance.CachedUserData.IsBattleWeaponDirty)
        {
            // While the cached user data reports its battle weapons as dirty, nothing is written
            // for any weapon.
            return;
        }

        //修改了武器
        foreach (GameObject goWeapon in fpsPlayer.PlayerWeaponsComponent.weaponOrder)
        {
            WeaponBehavior weaponBehavior = goWeapon.GetComponent<WeaponBehavior>();
            // Only weapons the player holds are saved. A held weapon without an archive record is
            // logged and skipped.
            if (weaponBehavior.haveWeapon)
            {
                // The saved Bullet value is the reserve ammo plus the rounds still loaded. For
                // example, 90 ammo and 30 bulletsLeft store 120.
                if (weaponBehavior.ArchiveWeaponData == null)
                {
                    Debug.Log("武器未找到存档信息！" + weaponBehavior.weaponID);
                    continue;
                }
                //赋值内存中的子弹值
                weaponBehavior.ArchiveWeaponData.Bullet = weaponBehavior.ammo + weaponBehavior.bulletsLeft;
                //保存到数据库中
                GlobalDataBase.Instance.UpdateWeaponDataInArchive(weaponBehavior.ArchiveWeaponData);
            }

        }


    }
}
