/*
 * Holds scene-wide settings edited in the Inspector, plus a single Instance that other scripts
 * read, and hosts helpers built on it. Scene checks compare the active scene's name with the fixed
 * names from GetLoginScene and GetBattleScene. Those checks decide which UI controller's panel
 * stack the Escape handling and the scene loads drive. Scene loads run asynchronously, and a
 * coroutine shows an interstitial ad once near the end of loading. Static helpers map a day count
 * to rank thresholds and icon names, and coroutine helpers run an action after one frame or after
 * a real-time delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

/// <summary>
/// 全局配置脚本，在上面可以控制打包版本，是否显示testUI等.
/// 并且提供了一些工具函数.
/// </summary>
public class GlobalSetting : MonoBehaviour {

    /// <summary>
    /// 移动端或pc端的样式
    /// </summary>
    public enum InputControlType
    {
        Mobile,
        PC,
    }
    [Tooltip("控制样式")]
    public InputControlType inputControlType;

    /// <summary>
    /// NGUI或UnityUGUI的样式
    /// </summary>
    public enum InputUIType
    {
        NGUI,
        UGUI,
    }
    public InputUIType inputUIType;
    
    [Tooltip("是否显示武器弹孔")]
    public bool isShowBulletMarks;
    [Tooltip("战斗场景目标帧率")]
    public int fpsTargetBattle = 60;
    [Tooltip("UI场景目标帧率")]
    public int fpsTargetLogin = 30;

    [Tooltip("开发模式自动增加金钱，显示无敌选项等")]
    public bool isDevelopMode = true;
    [Tooltip("广告测试模式，是否使用测试广告")]
    public bool isAdsTestMode = true;

    [Tooltip("玩家生命上限")]
    public int maxHp = 100;

    /// <summary>
    /// GetRateURL and GetShareMsg both append Application.bundleIdentifier to this prefix.
    /// </summary>
    [Tooltip("玩家评分链接地址，使用时会拼接包名(优先级会被云参数覆盖)")]
    string rateURL = "https://play.google.com/store/apps/details?id=";
    [Tooltip("第几波后在商店弹出评分弹窗")]
    public int rateInWave = 3;
    [Tooltip("玩家取消评分后间隔第几波再显示")]
    public int rateInWaveInterval = 4;

    [Tooltip("是否跳过boss战引导")]
    public bool isSkipTutorial = true;

    // 脚本实例
    private static GlobalSetting _instance = null;
    /// <summary>
    /// Set by the first GlobalSetting whose Awake runs, and null before that, so a script reading
    /// it from its own Awake depends on execution order.
    /// </summary>
    public static GlobalSetting Instance
    {
        get { return _instance;}
    }

    public bool IsWeekDialogueEnable { get; set; }
    public bool IsInstallADEnable { get; set; }

    void Awake()
    {
        // A later instance logs and returns without replacing the reference, so Instance keeps
        // pointing at the first one.
        if (_instance != null)
        {
            Debug.Log("跳过二次实例化！GlobalSetting");
            return;
        }
        Debug.Log("实例化 GlobalSetting");
        _instance = this;
    }
    
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        // 监听安卓返回按键，对应键盘的ESCAPE按键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape works as a toggle. If the current scene's stack reports the exit panel, going
            // back closes it; otherwise the exit panel is pushed. In a scene that is neither login
            // nor battle, both paths do nothing.
            if (IsInExitPanel())
            {
                BackPrevPanel();
            }
            else
            {
                ShowExitPanel();
            }
        }
    }


    /// <summary>
    /// 是否为移动端(判断依据是Inspector面板)
    /// </summary>
    /// <returns></returns>
    public bool IsMobile()
    {
        if (inputControlType == InputControlType.Mobile)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否使用UnityUGUI(判断依据是Inspector面板)
    /// 若版本包含NGUI，请谨慎使用该方法，会有一部分安全隐患，例如 landscape
    /// </summary>
    /// <returns></returns>
    public bool IsUseUGUI()
    {
        return inputUIType == InputUIType.UGUI;
    }

    /// <summary>
    /// 是否使用NGUI(判断依据是Inspector面板)
    /// </summary>
    /// <returns></returns>
    public bool IsUseNGUI()
    {
        return inputUIType == InputUIType.NGUI;
    }

    public bool IsInExitPanel()
    {
        // The active scene decides which controller's stack is asked, and any other scene gives
        // false.
        if (IsInLoginScene())
        {
            return LoginUIController.Instance.LoginStack.IsInPanel(PanelStack.LoginExit);
        }
        else if (IsInBattleScene())
        {
            return BattleUIController.Instance.BattleStack.IsInPanel(PanelStack.BattleExit);
        }
        return false;
    }

    public void BackPrevPanel()
    {
        // The two scene names differ, so at most one of these blocks runs; the same holds in
        // ShowExitPanel.
        if (IsInLoginScene())
        {
            LoginUIController.Instance.LoginStack.BackPrevPanel();
        }
        if (IsInBattleScene())
        {
            BattleUIController.Instance.BattleStack.BackPrevPanel();
        }
    }
    public void ShowExitPanel()
    {
        if (IsInLoginScene())
        {
            LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginExit);
        }
        if (IsInBattleScene())
        {
            BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleExit);
        }
    }

    /// <summary>
    /// 当前场景是否为Login场景
    /// </summary>
    /// <returns></returns>
    public bool IsInLoginScene()
    {
        string curSceneName = SceneManager.GetActiveScene().name;
        // Matching is by exact, case-sensitive scene name.
        return curSceneName == GetLoginScene();
    }

    /// <summary>
    /// 当前是否为战斗场景
    /// </summary>
    /// <returns></returns>
    public bool IsInBattleScene()
    {
        string curSceneName = SceneManager.GetActiveScene().name;
        return curSceneName == GetBattleScene();
    }

    /// <summary>
    /// 获得Login场景名称
    /// </summary>
    /// <returns></returns>
    public string GetLoginScene()
    {
        return "Login";
    }

    /// <summary>
    /// 获得战斗场景名称
    /// </summary>
    /// <returns></returns>
    public string GetBattleScene()
    {
        return "Map_00";
    }

    /// <summary>
    /// 加载战斗场景
    /// </summary>
    /// <param name="showAd"></param>
    public void LoadSceneBattle(bool showAd = true)
    {
        // Returns early when already in the battle scene, so no loading panel is pushed and no ad
        // is shown.
        if (IsInBattleScene())
        {
            return;
        }

        // The loading panel is pushed on the login stack, so this expects the login scene to be
        // active when called.
        LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginLoading);
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(GetBattleScene());
        StartCoroutine(LoadProgress(asyncOp, showAd));
    }

    /// <summary>
    /// 加载UI场景
    /// </summary>
    /// <param name="showAd"></param>
    public void LoadSceneLogin(bool showAd = true)
    {
        if (IsInLoginScene())
        {
            return;
        }

        // Mirrors LoadSceneBattle: the loading panel goes on the battle stack, so the battle scene
        // is expected to be active.
        BattleUIController.Instance.BattleStack.ShowNextPanel(PanelStack.BattleLoading);
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(GetLoginScene());

        StartCoroutine(LoadProgress(asyncOp, showAd));

    }

    /// <summary>
    /// Polls the load at the end of each frame. When progress reaches 0.9, the point where Unity
    /// reports loading done and only activation left, the interstitial is shown. The local flag
    /// limits it to one show per load, and showAd false skips it, leaving the loop to wait for
    /// isDone.
    /// </summary>
    IEnumerator LoadProgress(AsyncOperation asyncOp, bool showAd)
    {
        bool showAdOnce = showAd;
        while (!asyncOp.isDone)
        {
            yield return new WaitForEndOfFrame();
            // The check follows the wait, so a load that completes during that frame still gets
            // one check, with progress 1.0.
            if (asyncOp.progress >= 0.9f && showAdOnce)
            {
                showAdOnce = false;
                Debug.Log("场景切换时显示广告，场景加载进度=" + asyncOp.progress);
                // 在场景加载完成时显示广告，会出现copy而不是替换的情况
                GlobalGoogleAds.Instance.ShowInterstitialScene();
            }
        }
    }

    /// <summary>
    /// 获得评分链接
    /// </summary>
    /// <returns></returns>
    public string GetRateURL()
    {
        return rateURL + Application.bundleIdentifier;
    }

    public string GetShareMsg()
    {
        string msg = Localization.Get("ShareMsg");
        // The localized text is placed directly before the link, with no separator added.
        return msg + rateURL + Application.bundleIdentifier;
    }

    /// <summary>
    /// 根据达到的天数获得下一个目标天数
    /// 之后设置了每30天为一个阶段
    /// </summary>
    /// <param name="maxDays"></param>
    /// <returns></returns>
    public static int GetRankUpCond(int maxDays)
    {
        // Returns the smallest threshold strictly above maxDays from the ladder 2, 4, 6, 10, 15,
        // 20, 25, 30, 35, 40, 50, 70, 100, 150, 200, 300, 400. For example, 12 gives 15 and 15
        // gives 20. Zero or negative input gives 2.
        int cond = 1;
        if (maxDays < 2)
        {
            cond = 2;
        }
        else if (maxDays < 4)
        {
            cond = 4;
        }
        else if (maxDays < 6)
        {
            cond = 6;
        }
        else if (maxDays < 10)
        {
            cond = 10;
        }
        else if (maxDays < 15)
        {
            cond = 15;
        }
        else if (maxDays < 20)
        {
            cond = 20;
        }
        else if (maxDays < 25)
        {
            cond = 25;
        }
        else if (maxDays < 30)
        {
            cond = 30;
        }
        else if (maxDays < 35)
        {
            cond = 35;
        }
        else if (maxDays < 40)
        {
            cond = 40;
        }
        else if (maxDays < 50)
        {
            cond = 50;
        }
        else if (maxDays < 70)
        {
            cond = 70;
        }
        else if (maxDays < 100)
        {
            cond = 100;
        }
        else if (maxDays < 150)
        {
            cond = 150;
        }
        else if (maxDays < 200)
        {
            cond = 200;
        }
        else if (maxDays < 300)
        {
            cond = 300;
        }
        else if (maxDays < 400)
        {
            cond = 400;
        }
        else
        {
            // At the top of the ladder the goal stays at 400, so 400 and 500 both return 400.
            cond = 400;
        }
        return cond;

    }

    /// <summary>
    /// 根据存活的天数获得当前的徽章
    /// </summary>
    /// <param name="maxDays"></param>
    /// <returns></returns>
    public static string GetRankIcon(int maxDays)
    {
        // Uses the same bands as GetRankUpCond, one icon per band. For example, maxDays 12 falls
        // in 10–14 and gives Rank_05, while GetRankUpCond(12) returns 15, the lowest count for
        // Rank_06. Values below 2, negatives included, give Rank_01.
        string rankIcon = "Rank_01";
        if (maxDays >= 400)
        {
            rankIcon = "Rank_18";
        }
        else if (maxDays >= 300)
        {
            rankIcon = "Rank_17";
        }
        else if (maxDays >= 200)
        {
            rankIcon = "Rank_16";
        }
        else if (maxDays >= 150)
        {
            rankIcon = "Rank_15";
        }
        else if (maxDays >= 100)
        {
            rankIcon = "Rank_14";
        }
        else if (maxDays >= 70)
        {
            rankIcon = "Rank_13";
        }
        else if (maxDays >= 50)
        {
            rankIcon = "Rank_12";
        }
        else if (maxDays >= 40)
        {
            rankIcon = "Rank_11";
        }
        else if (maxDays >= 35)
        {
            rankIcon = "Rank_10";
        }
        else if (maxDays >= 30)
        {
            rankIcon = "Rank_09";
        }
        else if (maxDays >= 25)
        {
            rankIcon = "Rank_08";
        }
        else if (maxDays >= 20)
        {
            rankIcon = "Rank_07";
        }
        else if (maxDays >= 15)
        {
            rankIcon = "Rank_06";
        }
        else if (maxDays >= 10)
        {
            rankIcon = "Rank_05";
        }
        else if (maxDays >= 6)
        {
            rankIcon = "Rank_04";
        }
        else if (maxDays >= 4)
        {
            rankIcon = "Rank_03";
        }
        else if (maxDays >= 2)
        {
            rankIcon = "Rank_02";
        }
        else
        {
            rankIcon = "Rank_01";
        }
        return rankIcon;
    }

    public static bool IsEmptyOrZero(string param)
    {
        // True for null, empty, "0", or "null" in any letter case such as "NULL". Strings like "
        // 0" or "0.0" return false.
        return string.IsNullOrEmpty(param)
            || param.Equals("0")
            || param.ToLower().Equals("null");
    }

    /// <summary>
    /// 延迟执行某个action 根据delayTime控制到底延迟多久 如果是0则表示不按时间 一帧后执行
    /// </summary>
    /// <param name="action"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    public Coroutine DelayDoActionWithTime( Action action, float delayTime)
    {
        // A delayTime of 0 behaves like DelayDoAction, running the action after one frame.
        return DelayDoActionImpl(action, delayTime);
    }

    /// <summary>
    /// 延迟执行某个action  一帧后执行
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public Coroutine DelayDoAction( Action action)
    {
       return DelayDoActionImpl(action);
    }

    /// <summary>
    /// 延迟执行某个action，如果delayTime=0表示使用原始下帧执行
    /// </summary>
    /// <param name="action"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    private Coroutine DelayDoActionImpl(Action action,float delayTime=0)
    {
        // Coroutines cannot start on an inactive object, so null is returned and the action never
        // runs; callers must allow for a null Coroutine.
        if (gameObject.activeInHierarchy)
        {
            return StartCoroutine(DoAction(action, delayTime));
        }
        return null;
    }

    /// <summary>
    /// 如果delayTime=0，即无延迟的action执行 也是一帧的延迟
    /// 否则按真实时间等待delayTime秒后执行
    /// </summary>
    /// <param name="action"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
  private IEnumerator DoAction( Action action, float delayTime)
    {
        // The comparison is exact: only 0 takes the one-frame path, and any other value, however
        // small, goes through the real-time wait.
        if (delayTime == 0)
        {
            yield return null;
        }
        else
        {
            // Yielding the nested coroutine holds this one until the wait loop ends.
            yield return StartCoroutine(WaitForSecondsRealTime(delayTime));
        }
        // A null action throws here, after the delay, not when it is scheduled.
        action.Invoke();
    }

  /// <summary>
  /// 真实WaitForSecondsRealTime，我添加了这个方法，因为unity提供的方法不知道为什么并不起作用
  /// </summary>
  /// <param name="delayTime"></param>
  /// <returns></returns>
  private IEnumerator WaitForSecondsRealTime(float delayTime)
    {
        // Uses realtimeSinceStartup, which ignores Time.timeScale, so the delay still elapses
        // while timeScale is 0. The check runs once per frame, so a 1 s delay at 30 fps ends on
        // the first end-of-frame at or after 1 s.
        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < (start + delayTime))
        {
            yield return new WaitForEndOfFrame();
        }
    }

  public static TriggerTimer AddTriggerTimer(GameObject go)
  {
      // Reuses an existing TriggerTimer, so repeated calls never add a second one.
      TriggerTimer timer = go.GetComponent<TriggerTimer>();
      if (timer == null)
      {
          go.AddComponent<TriggerTimer>();
          timer = go.GetComponent<TriggerTimer>();
      }
      return timer;
  }
}
