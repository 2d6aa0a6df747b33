/*
 * Checks the Login scene and the moves between scenes by driving Game with text commands and
 * reading Show, Host.Find labels, Engine.Log and the cached user and archive data. Most tests
 * begin from LoginMain, a first start ended by a death, so the login main panel is showing;
 * LoginMain can also quit and restart on the same save folder with an online "Trigger" parameter
 * written into it. Tests of saving quit or pause one Game and open a new Game on its SaveDir, and
 * EnterBattle carries a login game into the battle HUD so a check can be repeated in both scenes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Start, save, scene changes and the Login scene's panels (jobs 1-16).
/// </summary>
public class LoginTests
{
    [Fact]
    public void SavedGameShowsLoginMainWithDevelopMoneyOnEachEntry()
    {
        Game first = LoginMain();
        int coin = Game.User.Coin, diamond = Game.User.Diamond, soul = Game.User.Soul;
        // Quit saves; the new Game below loads the same folder.
        first.Run("quit");

        Game game = new Game(first.SaveDir);

        string shown = game.Show();
        Assert.Contains("[LoginUIController/panelStack/panelLoginMainUI]", shown);
        Assert.DoesNotContain("panelLoginSelectLang", shown);
        // Develop money adds 10000 coins, 10000 diamonds and 5000 souls on each entry to login.
        Assert.Contains("coinLabel = \"" + (coin + 10000) + "\"", shown);
        Assert.Equal(diamond + 10000, Game.User.Diamond);
        Assert.Equal(soul + 5000, Game.User.Soul);
        // The save-upgrade line checked in the next test must not appear for a save already at the
        // current version.
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("存档版本需要升级"));
    }

    [Fact]
    public void OldSaveIsUpgradedCarryingUsersWeaponsAndMercs()
    {
        Game old = LoginMain();
        GlobalDataBase.Instance.AddProp("MRC000001", 1);
        // Version 0 forces the upgrade at the next start; MaxDays 12 and the merc check what it
        // carries over.
        Game.User.DBVersion = 0;
        Game.User.MaxDays = 12;
        int coin = Game.User.Coin;
        old.Run("quit");

        new Game(old.SaveDir);

        Assert.Contains("存档版本需要升级！0->1", Engine.Log);
        Assert.Equal(1, Game.User.DBVersion);
        Assert.Equal(1, GlobalDataBase.Instance.QueryDBVersionInArchive());
        Assert.Equal(12, Game.User.MaxDays);
        // Develop money is still added after the upgrade.
        Assert.Equal(coin + 10000, Game.User.Coin);
        Assert.NotNull(GlobalDataBase.Instance.QueryWeaponDataInArchive("WPN010201"));
        Assert.NotNull(GlobalDataBase.Instance.QueryMercDataInArchive("MRC000001"));
        // The upgrade leaves no temporary database file in the save folder.
        Assert.False(File.Exists(Path.Combine(old.SaveDir, "User.db.tmp")));
    }

    [Theory]
    [InlineData("pause")]
    [InlineData("quit")]
    public void BackgroundOrQuitSavesTheCachedUserData(string command)
    {
        Game game = LoginMain();
        game.Run("click goBtnSound");
        // Set in the cached data only, so the label after restart proves the pause or quit saved
        // it.
        Game.User.DayCount = 4;
        int coin = Game.User.Coin;
        game.Run(command);

        string shown = new Game(game.SaveDir).Show();

        Assert.Contains("coinLabel = \"" + (coin + 10000) + "\"", shown);
        Assert.Contains("dayLabel = \"4\"", shown);
        Assert.Contains("goBtnSound toggle=False", shown);
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitPanelInBothScenes()
    {
        Game game = LoginMain();
        game.Run("key Escape", "frames 2");
        Assert.Contains("PanelExitGame(Clone)]", game.Show());
        game.Run("key Escape", "frames 2");
        Assert.DoesNotContain("PanelExitGame", game.Show());
        // Escape opens the panel again and its back button closes it, leaving login main.
        game.Run("key Escape", "frames 2", "click goBtnBack", "frames 2");
        Assert.Contains("panelLoginMainUI]", game.Show());

        EnterBattle(game);
        game.Run("key Escape", "frames 2");
        // In battle the exit panel sits under the public panel root of the battle UI.
        Assert.Contains("[BattleUIController/panelStack/goPublicPanelRoot/PanelExitGame(Clone)]", game.Show());
        game.Run("key Escape", "frames 2");
        Assert.DoesNotContain("PanelExitGame", game.Show());
        game.Run("key Escape", "frames 2", "click goBtnExit");
        // Exit in the panel sets Engine.Quitting.
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void SceneChangesShowLoadingAndAnAdAndKeepOneGlobalComponent()
    {
        Game game = LoginMain();
        game.Run("click goBtnStartGame", "frames 2", "click PanelShop(Clone)/goBtnStartGame");
        Assert.Contains("[LoginUIController/panelStack/goPublicPanelRoot/PanelLoading(Clone)]", game.Show());
        // Clearing the log leaves only this scene load's lines for the checks below.
        Engine.Log.Clear();
        game.Run("frames 200");

        Assert.Equal("Map_00", SceneManager.GetActiveScene().name);
        // The ad line is logged at a load progress of 0.9.
        Assert.Contains("场景切换时显示广告，场景加载进度=0.9", Engine.Log);
        Assert.Contains("跳过二次实例化！GlobalComponent", Engine.Log);
        // The second GlobalComponent is skipped, so a single instance lives on after each scene
        // change.
        Assert.Single(Engine.Objects, go => go.name == "Prefab_GlobalComponent");

        game.Run("click dialogue2/goWidgetRoot/goBtnContinue", "frames 100", "click goBtnPause", "frames 2", "click panelPause/goBtnExit");
        Assert.Contains("[BattleUIController/panelStack/goPublicPanelRoot/PanelLoading(Clone)]", game.Show());
        game.Run("frames 300");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.Single(Engine.Objects, go => go.name == "Prefab_GlobalComponent");
    }

    [Fact]
    public void LoginMainShowsMoneyDaysRankAndVersion()
    {
        Game game = LoginMain();
        Game.User.Coin = 123;
        Game.User.DeathCount = 3;
        Game.User.DayCount = 5;
        Game.User.MaxDays = 12;
        Game.User.WeekCount = 2;
        // Going to the shop and back rebuilds login main with the values set above.
        game.Run("click goBtnStartGame", "frames 2", "click goBtnMainMenu", "frames 2");

        string shown = game.Show();

        Assert.Contains("coinLabel = \"123\"", shown);
        Assert.Contains("diamondLabel = \"" + Game.User.Diamond + "\"", shown);
        Assert.Contains("soulLabel = \"" + Game.User.Soul + "\"", shown);
        // The try label shows the death count.
        Assert.Contains("tryLabel = \"3\"", shown);
        Assert.Contains("dayLabel = \"5\"", shown);
        Assert.Contains("maxDayLabel = \"12\"", shown);
        Assert.Contains("weekLabel = \"2\"", shown);
        Assert.Contains("rankSprite sprite=Rank_05", shown);
        // MaxDays 12 is Rank_05 with the next rank at 15, so the bar shows 12/15 = 0.80.
        Assert.Contains("expPercent = \"12/15\"", shown);
        Assert.Contains("expProgress value=0.80", shown);
        Assert.Contains("versionLabel = \"v1.0.0\"", shown);
    }

    [Fact]
    public void SoundButtonsFlipTheSettingTheAudioAndTheToggle()
    {
        Game game = LoginMain();
        game.Run("click goBtnSound");
        Assert.False(Game.User.IsSoundOn);
        Assert.True(AudioListener.pause);
        Assert.Contains("goBtnSound toggle=False", game.Show());

        EnterBattle(game);
        game.Run("click goBtnPause", "frames 2");
        // The sound setting carries into the battle's pause panel, and the click there turns it
        // back on.
        Assert.Contains("goBtnSound toggle=False", game.Show());
        game.Run("click panelPause/goBtnSound");
        Assert.True(Game.User.IsSoundOn);
        Assert.False(AudioListener.pause);
        Assert.Contains("goBtnSound toggle=True", game.Show());
    }

    [Fact]
    public void RateIsCountedAndOpensTheStorePage()
    {
        Game game = LoginMain();
        game.Run("click goBtnRate", "click goBtnRate");

        // Each click counts, so two clicks give 2.
        Assert.Equal(2, Game.User.RateTimes);
        Assert.Contains("DataEye: onEvent 点击评分 登录页面", Engine.Log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.shooter", Engine.Log);
    }

    [Fact]
    public void ShareHandsTheMessageAndStoreLinkToTheShareSheet()
    {
        Game game = LoginMain();
        game.Run("click goBtnShare");

        Assert.Contains(Engine.Log, line => line.StartsWith("Android startActivity")
            && line.Contains("extra.TEXT, How many days can you survive? Get it here:https://play.google.com/store/apps/details?id=com.example.shooter)"));
    }

    [Fact]
    public void LeaderboardAndAchievementsReportTheBestDay()
    {
        Game game = LoginMain();
        Game.User.MaxDays = 9;
        game.Run("click goBtnRank");
        // Each click reports MaxDays as it is then: 9, then 10.
        Assert.Equal(9, Social.Scores["YOUR_LEADERBOARD_ID"]);
        Assert.Contains("Social.ShowLeaderboardUI", Engine.Log);

        Game.User.MaxDays = 10;
        game.Run("click goBtnAchievement");
        Assert.Equal(10, Social.Scores["YOUR_LEADERBOARD_ID"]);
        Assert.Contains("Social.ShowAchievementsUI", Engine.Log);
    }

    [Fact]
    public void StartGoesToShopWhoseButtonsLeadOnInBothScenes()
    {
        Game game = LoginMain();
        // Login's start opens the shop first, under the login public panel root.
        game.Run("click goBtnStartGame", "frames 2");
        Assert.Contains("[LoginUIController/panelStack/goPublicPanelRoot/PanelShop(Clone)]", game.Show());
        game.Run("click PanelShop(Clone)/goBtnMainMenu", "frames 2");
        Assert.Contains("panelLoginMainUI]", game.Show());

        // The first day won leads to the battle shop.
        EnterBattle(game);
        // 300 frames pass the dialogue, two kills win day 1, and rank-up leads to the battle shop.
        game.Run("frames 300", "kill", "kill", "frames 600", "click panelPassReward/goBtnOK", "frames 3", "click panelRankUpgrade/goBtnOK", "frames 3");
        Assert.Contains("[BattleUIController/panelStack/goPublicPanelRoot/PanelShop(Clone)]", game.Show());
        game.Run("click PanelShop(Clone)/goBtnStartGame", "frames 700");
        Assert.Contains("新的天数 2", Engine.Log);

        // Day 2's three kills reach no new rank, so the reward leads straight to the shop, and its
        // main menu button loads Login.
        game.Run("kill", "kill", "kill", "frames 600", "click panelPassReward/goBtnOK", "frames 3");
        game.Run("click PanelShop(Clone)/goBtnMainMenu", "frames 300");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LanguageOkGoesToBattleWithoutAnAd()
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 100");

        Assert.Equal("Map_00", SceneManager.GetActiveScene().name);
        Assert.Contains("[BattleUIController/panelStack/panelDialogue]", game.Show());
        // Unlike the login start in SceneChangesShowLoadingAndAnAdAndKeepOneGlobalComponent, this
        // path logs no interstitial ad.
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Ads: interstitial shown"));
    }

    [Fact]
    public void SkillPanelGuidesAFreeUpgradeThenSellsLevelsUpToMax()
    {
        Game game = LoginMain();
        int soul = Game.User.Soul;
        game.Run("click goBtnSkill", "frames 2");
        // The finger first points at (0, 0).
        Assert.Contains("goTutorialFinger sprite=Finger at (0.00, 0.00", game.Show());

        game.Run("click goTutorialFinger");
        string shown = game.Show();
        // The first finger click selects Soul Guardian and moves the finger to (0.50, -0.50).
        Assert.Contains("activeItemNameLabel = \"Soul Guardian\"", shown);
        Assert.Contains("goTutorialFinger sprite=Finger at (0.50, -0.50", shown);
        game.Run("click goTutorialFinger");
        Assert.Equal(1, GlobalDataBase.Instance.QuerySkillDataInArchive("SKL000009").Level);
        // The tutorial upgrade raises SKL000009 to level 1 for free, leaving souls unchanged.
        Assert.Equal(soul, Game.User.Soul);
        Assert.DoesNotContain("goTutorialFinger", game.Show());

        game.Run("click SKL000001", "click goBtnUpgrade", "click goBtnUpgrade", "click goBtnUpgrade");
        shown = game.Show();
        Assert.Contains("activeItemLevelLabel = \"Lv.MAX\"", shown);
        Assert.Contains("SKL000001/goWidgetRoot/levelLabel = \"Lv.MAX\"", shown);
        // Three upgrades take SKL000001 to MAX for 1000 souls in all.
        Assert.Contains("soulLabel = \"" + (soul - 1000) + "\"", shown);
        // At MAX the upgrade button is gone, so Host.Find throws.
        Assert.Throws<ArgumentException>(() => Host.Find("goBtnUpgrade"));

        game.Run("click goBtnContinue", "frames 2");
        Assert.Contains("panelLoginMainUI]", game.Show());
    }

    [Fact]
    public void SkillUpgradeIsRefusedWithoutEnoughSouls()
    {
        Game game = LoginMain();
        Game.User.Soul = 150;
        game.Run("click goBtnSkill", "frames 2", "click goTutorialFinger", "click goTutorialFinger", "click SKL000001");
        // 150 souls open the panel; lowering to 50 before the click makes the upgrade
        // unaffordable.
        Game.User.Soul = 50;
        game.Run("click goBtnUpgrade");

        Assert.Equal(0, GlobalDataBase.Instance.QuerySkillDataInArchive("SKL000001").Level);
        Assert.Equal(50, Game.User.Soul);
        // A refused upgrade leaves the level, the souls and the button's absence as they were.
        Assert.Throws<ArgumentException>(() => Host.Find("goBtnUpgrade"));
    }

    [Fact]
    public void InstallAdDialogPaysDiamondsOnOk()
    {
        Game game = LoginMain();
        // Login main after the first death shows no ad dialog; it appears after leaving a battle.
        Assert.DoesNotContain("widgetADDialog", game.Show());
        EnterBattle(game);
        game.Run("click goBtnPause", "frames 2", "click panelPause/goBtnExit", "frames 300");
        Assert.Contains("rewardAmountLabel = \"x100\"", game.Show());
        int diamond = Game.User.Diamond;

        game.Run("click okBtn", "frames 2");

        Assert.Equal(1, Game.User.ADTimes);
        // OK pays 100 diamonds, counts one ad, opens the store link and shows a +100 toast.
        Assert.Equal(diamond + 100, Game.User.Diamond);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.sellevex.gunwar", Engine.Log);
        string shown = game.Show();
        Assert.DoesNotContain("widgetADDialog", shown);
        Assert.Contains("tostLabelTitle2 = \"+100\"", shown);
    }

    [Fact]
    public void PromotionSlotsShowNamesAndNewIconsAndOpenTheirLinks()
    {
        string icon = Path.Combine(Path.GetTempPath(), "login-icon-" + Guid.NewGuid().ToString("N") + ".png");
        byte[] png = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 32 }.CopyTo(png, 0);
        File.WriteAllBytes(icon, png);
        // Slot 1 is valid with a local icon at version 2, slot 3 is valid with the name "0", and
        // slot 4's icon points at a file that is not there.
        Game game = LoginMain("[{\"ChannelID\":\"googleplay\",\"IsADValid1\":true,\"ADName1\":\"Gun War\",\"ADIcon1\":\"file://" + icon
            + "\",\"ADIconVersion1\":2,\"ADUrl1\":\"https://example.com/gunwar\",\"ADSNName1\":\"gunwar\",\"IsADValid3\":true,\"ADName3\":\"0\","
            + "\"IsADValid4\":true,\"ADName4\":\"Lost\",\"ADIcon4\":\"file:///nowhere/4.png\",\"ADIconVersion4\":3}]");

        // The icons download in the background.
        for (int i = 0; i < 300 && Engine.Log.Count(line => line.StartsWith("保存icon=1") || line.StartsWith("数据请求错误！file:///nowhere")) < 2; i++)
        {
            // Each round sleeps so the background downloads can run and then passes one frame so
            // the game handles them; the loop ends once slot 1's saved-icon line and slot 4's
            // request-error line are both logged, or after 300 rounds.
            Thread.Sleep(10);
            game.Run("frames 1");
        }

        string shown = game.Show();
        Assert.Contains("widgetADItem/goWidgetRoot/1/name = \"Gun War\"", shown);
        // A slot named "0" is shown with an empty name.
        Assert.Contains("widgetADItem/goWidgetRoot/3/name = \"\"", shown);
        // Slot 2 is not valid in the trigger, so it is not built.
        Assert.DoesNotContain("goWidgetRoot/2/", shown);
        Assert.Contains("widgetADItem/goWidgetRoot/1/icon texture=64x32", shown);
        ArchiveADData saved = GlobalDataBase.Instance.QueryADDataInArchive();
        Assert.Equal(2, saved.ADIconVersion1);
        // Slot 1's version is saved with its icon; slot 4's failed download keeps 0, not its
        // version 3.
        Assert.Equal(0, saved.ADIconVersion4);

        game.Run("click widgetADItem/goWidgetRoot/1");
        Assert.Contains("DataEye: onEvent 点击内推广告 gunwar", Engine.Log);
        Assert.Contains("OpenURL: https://example.com/gunwar", Engine.Log);
        File.Delete(icon);
    }

    [Theory]
    [InlineData("[{'ChannelID':'ALL','IsADValid1':true,'ADName1':'All'},{'ChannelID':'googleplay','IsADValid2':true,'ADName2':'Mine'}]", "2/name = \"Mine\"")]
    [InlineData("[{'ChannelID':'amazon','IsADValid2':true,'ADName2':'Theirs'},{'ChannelID':'ALL','IsADValid1':true,'ADName1':'All'}]", "1/name = \"All\"")]
    [InlineData("[{'ChannelID':'googleplay','MinVersion':1,'MaxVersion':1,'IsADValid2':true,'ADName2':'Mine'}]", "2/name = \"Mine\"")]
    [InlineData("[{'ChannelID':'amazon','IsADValid2':true,'ADName2':'Theirs'}]", null)]
    [InlineData("[{'ChannelID':'googleplay','MinVersion':2,'IsADValid2':true,'ADName2':'Mine'}]", null)]
    public void CloudSwitchesComeFromThisChannelElseAllElseTheDefault(string trigger, string slot)
    {
        // Single quotes keep the InlineData strings readable; they are turned into JSON's double
        // quotes here.
        Game game = LoginMain(trigger.Replace('\'', '"'));

        string shown = game.Show();

        if (slot == null)
        {
            Assert.DoesNotContain("widgetADItem", shown);
        }
        else
        {
            // Exactly one name line: only the chosen entry's slots are built, not a merge of
            // entries.
            Assert.Single(shown.Split('\n'), line => line.Contains("/name = "));
            Assert.Contains("widgetADItem/goWidgetRoot/" + slot, shown);
        }
    }

    [Theory]
    [InlineData(1, "Rank_01", 2)]
    [InlineData(2, "Rank_02", 4)]
    [InlineData(5, "Rank_03", 6)]
    [InlineData(6, "Rank_04", 10)]
    [InlineData(29, "Rank_08", 30)]
    [InlineData(399, "Rank_17", 400)]
    [InlineData(400, "Rank_18", 400)]
    public void RankIconAndNextTargetShareTheirThresholds(int maxDays, string icon, int next)
    {
        // Both lookups use the same thresholds: 5 gives Rank_03 with 6 next, and 400, the top,
        // keeps 400 as its next target.
        Assert.Equal(icon, GlobalSetting.GetRankIcon(maxDays));
        Assert.Equal(next, GlobalSetting.GetRankUpCond(maxDays));
    }

    /// <summary>
    /// A game whose first start ended at death: the death panel's exit, the skill panel's continue
    /// and the login main panel; restarted with the online parameter "Trigger" when given.
    /// </summary>
    private static Game LoginMain(string trigger = null)
    {
        Game game = new Game();
        // hurt 200 during the first start kills the player; the exit goes through the skill panel,
        // and 200 frames let Login load.
        game.Run("click goBtnOk", "frames 60", "hurt 200", "frames 300", "click panelDie/goBtnExit", "frames 2", "click goBtnContinue", "frames 200");
        if (trigger == null)
        {
            return game;
        }
        // Quitting first saves, so the parameter file written next is read at the following start.
        game.Run("quit");
        File.WriteAllText(Path.Combine(game.SaveDir, "DataEyeParams.json"), "{\"Trigger\":" + trigger + "}");
        game = new Game(game.SaveDir);
        // A few frames let login main build its panels from the new parameters.
        game.Run("frames 5");
        return game;
    }

    /// <summary>Start, the shop's start, and the dialogue after a death continued to the HUD.</summary>
    private static void EnterBattle(Game game)
    {
        // After a death the battle opens with the second dialogue; continuing it reaches the HUD.
        game.Run("click goBtnStartGame", "frames 2", "click PanelShop(Clone)/goBtnStartGame", "frames 200", "click dialogue2/goWidgetRoot/goBtnContinue", "frames 100");
    }
}
