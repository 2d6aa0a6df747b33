/*
 * Refresh fills the login screen's resource, count and rank labels from the cached user data. Each
 * label is optional and skipped if unassigned. The rank icon, progress bar and progress text all
 * derive from MaxDays. The skill root is shown only in develop mode.
 */
using UnityEngine;

public class WidgetLoginInfo : WidgetBase 
{
    public UILabel coinLabel;
    public UILabel diamondLabel;
    public UILabel soulLabel;
    public GameObject goSkillRoot;
    public GameObject goBtnSkill;
    public UILabel tryLabel;
    public UILabel dayLabel;
    public UILabel maxDayLabel;
    public UILabel weekLabel;
    public UISprite rankSprite;
    public UISlider expProgress;
    public UILabel expPercent;

    private void Awake()
    {
    }

    private void Start()
    {
        if (goBtnSkill != null)
        {
            UIEventListener.Get(goBtnSkill).onClick += OnBtnSkillClick;
        }
    }

    private void OnDestroy()
    {
        if (goBtnSkill != null)
        {
            UIEventListener.Get(goBtnSkill).onClick -= OnBtnSkillClick;
        }
    }

    private void Update()
    {
    }

    public void Refresh()
    {
        if (coinLabel != null)
        {
            coinLabel.text = GlobalDataBase.Instance.CachedUserData.Coin.ToString();
        }
        if (diamondLabel != null)
        {
            diamondLabel.text = GlobalDataBase.Instance.CachedUserData.Diamond.ToString();
        }
        if (soulLabel != null)
        {
            soulLabel.text = GlobalDataBase.Instance.CachedUserData.Soul.ToString();
        }
        if (tryLabel != null)
        {
            tryLabel.text = GlobalDataBase.Instance.CachedUserData.DeathCount.ToString();
        }
        if (dayLabel != null)
        {
            dayLabel.text = GlobalDataBase.Instance.CachedUserData.DayCount.ToString();
        }
        int maxDays = GlobalDataBase.Instance.CachedUserData.MaxDays;
        // MaxDays is clamped to at least 1, so a stored 0 shows as 1 and is also used for the rank
        // lookups.
        if (maxDays <= 0)
        {
            maxDays = 1;
        }
        if (maxDayLabel != null)
        {
            maxDayLabel.text = maxDays.ToString();
        }
        if (weekLabel != null)
        {
            weekLabel.text = GlobalDataBase.Instance.CachedUserData.WeekCount.ToString();
        }
        if (rankSprite != null)
        {
            string rankIcon = GlobalSetting.GetRankIcon(maxDays);
            rankSprite.spriteName = rankIcon;
        }
        int rankUpCond = GlobalSetting.GetRankUpCond(maxDays);
        if(expProgress != null)
        {
            // The float cast avoids integer division. For example, 3 days against a condition of 7
            // gives about 0.43 instead of 0.
            expProgress.value = (float)maxDays/ rankUpCond;
        }
        if (expPercent != null)
        {
            // Shows the same values as text, for example "3/7".
            expPercent.text = maxDays + "/" + rankUpCond;
        }

        if (goSkillRoot != null)
        {
            if (GlobalSetting.Instance.isDevelopMode)
            {
                goSkillRoot.SetActive(true);
            }
            else
            {
                goSkillRoot.SetActive(false);
            }
        }
    }

    private void OnBtnSkillClick(GameObject go)
    {
        // Opens the skill upgrade panel on the login panel stack.
        LoginUIController.Instance.LoginStack.ShowNextPanel(PanelStack.LoginSkillUpgrade);
    }
}
