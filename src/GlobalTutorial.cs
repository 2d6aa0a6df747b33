/*
 * Decides what the player sees first each time a scene becomes active. In the login scene it adds
 * development currency, shows a pending reward interstitial, and opens either language selection
 * or the default panels. In the battle scene it places the player and opens either the dialogue
 * panel or the default panels. The choice rests on the cached user data flags IsFirstBoot and
 * IsDeathBoot, and a fade callback clears IsFirstBoot after a player-death fade-out.
 */
using UnityEngine;

/// <summary>
/// 引导系统，进入场景时根据玩家状态决定显示引导对话或默认界面.
/// </summary>
public class GlobalTutorial : MonoBehaviour {


    /// <summary>
    /// Looked up again on every battle scene entry from the newly loaded scene's camera and wave
    /// manager.
    /// </summary>
    private GameObject goPlayer;
    private FPSPlayer fpsPlayer;
    private WaveManager waveManager;

    // 脚本实例
    private static GlobalTutorial _instance = null;
    public static GlobalTutorial Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalTutorial");
            return;
        }
        Debug.Log("实例化 GlobalTutorial");
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        // Start covers the scene active when this object starts; later loads arrive through
        // Unity's OnLevelWasLoaded message.
        OnLevelWasLoaded();
    }

    void OnLevelWasLoaded()
    {
        // Only the registered instance reacts, so the entry logic runs once per load even when
        // duplicates exist.
        if (_instance != this)
        {
            return;
        }
        if (GlobalSetting.Instance.IsInLoginScene())
        {
            OnLoginSceneEnter();
        }
        if (GlobalSetting.Instance.IsInBattleScene())
        {
            OnBattleSceneEnter();
        }
    }
	
	// Update is called once per frame
	void Update () {

	}


    private void OnLoginSceneEnter()
    {
        Debug.Log("进入login场景");
        // Runs on every login scene entry in develop mode, so the bonus adds up each time the
        // player returns from battle.
        if (GlobalSetting.Instance.isDevelopMode)
        {
            GlobalDataBase.Instance.CachedUserData.Coin += 10000;
            GlobalDataBase.Instance.CachedUserData.Diamond += 10000;
            GlobalDataBase.Instance.CachedUserData.Soul += 5000;
        }
        if (GlobalGoogleAds.Instance.HasInterstitialReward)
        {
            GlobalGoogleAds.Instance.ShowIntersititialReward();
        }
        if (GlobalDataBase.Instance.CachedUserData.IsFirstBoot)
        {
            LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginSelectLang);
        }
        else
        {
            LoginUIController.Instance.LoginStack.LoadDefaultStack();
        }
    }

    private void OnBattleSceneEnter()
    {
        Debug.Log("进入战斗场景");
        // Relies on the main camera carrying a CameraControl with playerObj set; without it this
        // throws before any panel is shown.
        goPlayer = Camera.main.transform.GetComponent<CameraControl>().playerObj;
        fpsPlayer = goPlayer.GetComponent<FPSPlayer>();
        waveManager = FindObjectOfType<WaveManager>();
        // Subscribed on every battle entry, and the handler itself filters by fade reason.
        BattleUIController.Instance.panelStack.panelFadeMask.OnFadeOutDone += OnFadeOutDone;

        if (GlobalGoogleAds.Instance.HasInterstitialReward)
        {
            GlobalGoogleAds.Instance.ShowIntersititialReward();
        }

        if (GlobalDataBase.Instance.CachedUserData.IsFirstBoot)
        {
            // First boot starts at the fixed tutorial spawn point rather than a random one.
            goPlayer.transform.position = waveManager.tutorialPlayerBirthPos.position;
            
            // 引导期间重新登录，清空前面弱引导全部记录
            GlobalDataBase.Instance.TutorialCleanUp();

            // 显示对话框，关闭对话框的同时会触发第一个引导步骤
            BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleDialogue);
        }
        else
        {
            goPlayer.transform.position = waveManager.GetRandomPlayerBirthPos().position;

            // IsDeathBoot is consulted only after first boot and reopens the dialogue instead of
            // the default stack.
            if (GlobalDataBase.Instance.CachedUserData.IsDeathBoot)
            {
                BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleDialogue);
            }
            else
            {
                BattleUIController.Instance.BattleStack.LoadDefaultStack();
            }
        }
    }

    void OnFadeOutDone()
    {
        // Other fade reasons leave the flag untouched, so only a death fade-out moves the next
        // battle entry onto the random-spawn path.
        if (BattleUIController.Instance.panelStack.panelFadeMask.Reason != PanelFadeMask.FadeReason.PlayerDie)
        {
            return;
        }

        // 玩家死亡淡出完成后，不再视为首次进入
        GlobalDataBase.Instance.CachedUserData.IsFirstBoot = false;
    }
}
