/*
 * Drives the battle scene Map_00 through Game's text commands (clicks on object paths, frame
 * counts, hurt, kill, pause, quit and others) and checks the outcome three ways: the object tree
 * from Show, single labels read through Host.Find, and the static Engine.Log, GlobalDataBase
 * archive and cached user data. Each test starts from a new Game, but those statics are shared, so
 * the helpers and asserts read whatever the newest Game left there, and Game's assembly attribute
 * turns off parallel test runs. Start, DieToLogin and Skill build the starting states. The frame
 * counts in the command lists give timed panels, fades and countdowns time to finish.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The battle scene Map_00, reached from Login as a player reaches it: a first start (language
/// panel OK), or a saved game after a death (login main, shop, start).
/// </summary>
public class BattleTests
{
    [Fact]
    public void FirstStartSpawnsAtTheTutorialPointWithStarterWeaponsAndTheFirstDialogue()
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 60");

        // The tutorial spawn point is recognised only by this z of -10; the after-death test
        // checks that the player is not there.
        Assert.Equal(-10f, Player().transform.position.z);
        Assert.Contains("dialogue1/goWidgetRoot/Dialogue1_Line1", game.Show());
        // Bullets reads the archived count, not the HUD, so this 0 is the stored count for
        // WPN010201 at the first start.
        Assert.Equal(0, Bullets("WPN010201"));
        Assert.Equal(1, GlobalDataBase.Instance.QueryPropAmount("WPN010101"));
    }

    [Fact]
    public void AfterADeathTheBattleOpensWithTheSecondDialogueAndTheAdRewardToast()
    {
        Game game = Start();
        DieToLogin(game);
        // The login main start opens the shop, and the shop's start loads the battle; 60 frames
        // let the dialogue and the toast appear.
        game.Run("click panelLoginMainUI/goBtnStartGame", "frames 5", "click PanelShop(Clone)/goBtnStartGame", "frames 60");

        string shown = game.Show();
        Assert.Contains("dialogue2/goWidgetRoot/Dialogue2_Line1", shown);
        Assert.DoesNotContain("dialogue1/", shown);
        Assert.Contains("tostIcon sprite=MNY000002", shown);
        Assert.Contains("tostLabelTitle2 = \"+10\"", shown);
        // The death-boot flag is cleared once this battle opens, so it picks the second dialogue
        // over the first only once.
        Assert.False(Game.User.IsDeathBoot);
        Assert.NotEqual(-10f, Player().transform.position.z);
    }

    [Fact]
    public void DialogueLinesComeOneByOneAndContinueStartsTheDay()
    {
        Game game = new Game();
        // 8 frames show the first line only; later lines arrive one at a time.
        game.Run("click goBtnOk", "frames 8");
        Assert.DoesNotContain("Dialogue1_Line2", game.Show());

        game.Run("frames 400");
        Assert.Contains("Dialogue1_Line2 = \"Take the knife and the pistol. The shop sells the rest.\"", game.Show());
        // A time scale of 0 means the game stays paused while the dialogue waits for Continue.
        Assert.Equal(0f, Time.timeScale);

        // The hurt comes 60 frames after Continue, inside the logged 8 s of invulnerability, so Hp
        // stays at 100.
        game.Run("click dialogue1/goWidgetRoot/goBtnContinue", "frames 60", "hurt 30");
        Assert.Contains("panelBattleMainUI]", game.Show());
        Assert.DoesNotContain("panelDialogue]", game.Show());
        Assert.Contains("Player invulnerable for 8 s", Engine.Log);
        Assert.Contains("Mercenary: none", Engine.Log);
        Assert.Equal(100, Game.User.Hp);
    }

    [Fact]
    public void HudButtonsSetTheControllerInputsAndMenuAndPauseOpenThePausePanel()
    {
        Game game = Start();
        // Pairs of a button suffix and the input it must set: 18 buttons, each clicked as "goBtn"
        // plus the even entry, with the following entry expected as "Player input: ..." in the
        // log.
        string[] buttons = "Zoom zoomPress Reload reloadPress FireMode fireModePress Jump jumpPress Crouch crouchHold Prone proneHold Sprint sprintHold LeanLeft leanLeftHold LeanRight leanRightHold Use usePress ToggleCamera toggleCameraDown Flashlight flashlightPress Holster holsterPress Drop dropPress BulletTime bulletTimePress Deadzone deadzonePress Help helpPress SelectGren selectGrenPress".Split(' ');
        for (int i = 0; i < buttons.Length; i += 2)
        {
            game.Run("click goBtn" + buttons[i]);
            // Engine.Log keeps earlier lines, so this only asks that the line was logged at some
            // point in this run.
            Assert.Contains("Player input: " + buttons[i + 1], Engine.Log);
        }

        // Both buttons must open the same pause panel, and Resume must bring the HUD back each
        // time.
        foreach (string button in new[] { "goBtnMenu", "goBtnPause" })
        {
            game.Run("click " + button, "frames 2");
            Assert.Contains("panelPause]", game.Show());
            game.Run("click panelPause/goBtnResume", "frames 2");
            Assert.Contains("panelBattleMainUI]", game.Show());
        }
    }

    [Fact]
    public void GrenadeAndAidKitSpendTheirStockAndTheKitIsKeptAtFullHealth()
    {
        Game game = Start();
        game.Run("click goBtnGrenade");
        // With no grenades in stock the click sets no grenade input.
        Assert.DoesNotContain("Player input: grenadeHold", Engine.Log);

        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_GRENADE, 1);
        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_GRENADE, 1);
        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_AID, 1);
        // AddProp updates the HUD count at once, without any frames passing.
        Assert.Equal("2", Label("grenadeNumLabel"));

        game.Run("click goBtnGrenade", "click goBtnAid");
        Assert.Contains("Player input: grenadeHold", Engine.Log);
        Assert.Equal("1", Label("grenadeNumLabel"));
        // The kit click at full health leaves the aid count at 1.
        Assert.Equal("1", Label("aidNumLabel"));

        // Trace: 100 - 50 = 50, the one kit heals to 70 and drops the count to 0, and the second
        // click finds no kit, so 70 stays.
        game.Run("hurt 50", "click goBtnAid", "click goBtnAid");
        Assert.Equal("70", Label("hpLabel"));
        Assert.Equal("0", Label("aidNumLabel"));
    }

    [Fact]
    public void MeleeSelectNextAndPreviousChooseCloseInOrRangedWeapons()
    {
        Game game = Start();
        // The pause panel's all-weapons button gives the player the ranged weapons needed for
        // SelectNext and SelectPrev.
        game.Run("click goBtnMenu", "frames 2", "click panelPause/goBtnGetALLWeapon", "click panelPause/goBtnResume", "frames 2");

        // Pairs of a button and the weapon that must be in hand after it: Melee twice keeps the
        // knife, SelectWeapon picks WPN010201, Next moves to WPN010202 and Prev goes back.
        string[] steps = { "Melee", "WPN010101", "Melee", "WPN010101", "SelectWeapon", "WPN010201", "SelectNext", "WPN010202", "SelectPrev", "WPN010201" };
        for (int i = 0; i < steps.Length; i += 2)
        {
            game.Run("click goBtn" + steps[i]);
            // Last picks the newest switch, so each step is checked against its own click rather
            // than an earlier line.
            Assert.Equal("Weapon in hand: " + steps[i + 1], Engine.Log.Last(line => line.StartsWith("Weapon in hand")));
        }
        Assert.Contains("weaponIconRange sprite=WPN010201", game.Show());
    }

    [Fact]
    public void HudShowsWeaponsHealthWithItsColourKillsAndMoney()
    {
        Game game = Start();
        string shown = game.Show();
        Assert.Contains("weaponIconRange sprite=WPN010201", shown);
        Assert.Contains("weaponIconCloseIn sprite=WPN010101", shown);
        // Day 1's kill target is 2.
        Assert.Contains("killTargetLabel = \"0/2\"", shown);

        game.Run("hurt 65", "kill", "frames 2");
        Assert.Equal("35", Label("hpLabel"));
        // At 35 Hp the label turns yellow; after 15 more damage, 20 Hp turns it red.
        Assert.Equal(Color.yellow, Host.Find("hpLabel").GetComponent<UILabel>().color);
        Assert.Equal("1/2", Label("killTargetLabel"));
        Assert.Equal(Game.User.Coin.ToString(), Label("panelBattleMainUI/coinLabel"));
        Assert.Equal(Game.User.Soul.ToString(), Label("panelBattleMainUI/soulLabel"));

        game.Run("hurt 15");
        Assert.Equal("20", Label("hpLabel"));
        Assert.Equal(Color.red, Host.Find("hpLabel").GetComponent<UILabel>().color);
    }

    [Fact]
    public void AKillBanksItsDropRaisedByTheCoinAndSoulSkillsAsAPopupThatHides()
    {
        Game game = new Game();
        // Skills are written before Start so the battle opens with them at level 3.
        Skill("SKL000010", 3);
        Skill("SKL000011", 3);
        Start(game);
        int coins = Game.User.Coin, souls = Game.User.Soul, diamonds = Game.User.Diamond;
        // A fixed seed makes the kinds dropped by the two kills the same on every run.
        UnityEngine.Random.InitState(7);

        game.Run("kill", "kill", "frames 2");

        // +60 %: 20 coins give 32, 5 souls give 8, a diamond stays 1; the wave pays 2 diamonds.
        string[] heads = { "Coin", "Soul", "Diamond" };
        int[] each = { 32, 8, 1 }, banked = new int[3];
        // Each popup shows as two lines in Show: one naming its kind in quotes, then its
        // countLabel line.
        string[] lines = game.Show().Split('\n').Where(line => line.Contains("/popupGrid/")).ToArray();
        // 4 lines means one popup for each of the two kills.
        Assert.Equal(4, lines.Length);
        for (int i = 0; i < lines.Length; i += 2)
        {
            // FindIndex gives -1 when no quoted kind is found, and each[-1] then throws, failing
            // the test.
            int kind = Array.FindIndex(heads, head => lines[i].Contains("\"" + head + "\""));
            Assert.Contains("countLabel = \"+" + each[kind] + "\"", lines[i + 1]);
            banked[kind] += each[kind];
        }
        // The gains of all three kinds must match the banked popups; the diamond gain leaves out
        // what the wave's end paid.
        Assert.Equal(banked, new[] { Game.User.Coin - coins, Game.User.Soul - souls, Game.User.Diamond - diamonds - 2 });
        Assert.Equal(2, Game.User.KillCount);

        // Plays through the reward, rank-up and shop into day 2 and kills once more, then 320
        // frames must be enough for that popup to hide.
        game.Run("frames 400", "click panelPassReward/goBtnOK", "frames 5", "click panelRankUpgrade/goBtnOK", "frames 5", "click PanelShop(Clone)/goBtnStartGame", "frames 700", "kill", "frames 2");
        Assert.Contains("/popupGrid/", game.Show());
        game.Run("frames 320");
        Assert.DoesNotContain("/popupGrid/", game.Show());
    }

    [Fact]
    public void EveryNKillsTheSkillsHealAndAddBulletsUpToTheMagazineSkillsCapacity()
    {
        Game game = new Game();
        Skill("SKL000015", 3);
        Skill("SKL000014", 3);
        Skill("SKL000002", 3);
        // Starting at 8 means the second kill of the test reaches 10.
        Game.User.KillCount = 8;
        game.Run("click goBtnOk", "frames 300");
        ArchiveWeaponData pistol = GlobalDataBase.Instance.QueryWeaponDataInArchive("WPN010201");
        // Set while the dialogue is still open, before the HUD loads the pistol: 52 bullets become
        // 12 in the magazine and 40 in reserve.
        pistol.Bullet = 52;
        GlobalDataBase.Instance.UpdateWeaponDataInArchive(pistol);
        game.Run("click dialogue1/goWidgetRoot/goBtnContinue", "frames 600");

        game.Run("hurt 50", "kill", "frames 2");
        // At kill 9 nothing is added: Hp stays 50 and the ammo stays 12/40.
        Assert.Equal("50", Label("hpLabel"));
        Assert.Equal("12/40", Label("ammoLabel"));

        game.Run("kill", "frames 2");
        Assert.Equal(10, Game.User.KillCount);
        Assert.Equal("65", Label("hpLabel"));
        // At kill 10 the skills add 15 Hp (50 to 65) and 30 reserve bullets (40 to 70).
        Assert.Equal("12/70", Label("ammoLabel"));
    }

    [Fact]
    public void DeathFadesToTheDeathPanelWhereReviveNeedsAReviveItemThenGoesToTheShop()
    {
        Game game = Start();
        game.Run("hurt 100", "frames 60");
        // 60 frames after the death, the cleanup flag and the death count are already set, but the
        // fade has not yet reached the death panel.
        Assert.True(Game.User.IsDeathCleanUp);
        Assert.Equal(1, Game.User.DeathCount);
        Assert.DoesNotContain("panelDie]", game.Show());

        game.Run("frames 200", "click panelDie/goBtnRevive", "frames 5");
        // Without a revive item the panel shows 0 and stays, and Hp stays 0.
        Assert.Contains("reviveNumLabel = \"0\"", game.Show());
        Assert.False(Game.User.IsFirstBoot);
        Assert.Equal(0, Game.User.Hp);

        GlobalDataBase.Instance.AddProp(PropData.PROP_ID_REVIVE, 1);
        game.Run("click panelDie/goBtnRevive", "frames 5");
        // With an item, revive consumes it, clears the cleanup flag and the death count, and opens
        // the shop.
        Assert.Contains("PanelShop(Clone)]", game.Show());
        Assert.Equal(0, GlobalDataBase.Instance.QueryPropAmount(PropData.PROP_ID_REVIVE));
        Assert.False(Game.User.IsDeathCleanUp);
        Assert.Equal(0, Game.User.DeathCount);

        game.Run("click PanelShop(Clone)/goBtnStartGame", "frames 5");
        // The shop's start restores Hp to 100.
        Assert.Equal("100", Label("hpLabel"));
    }

    [Fact]
    public void DeathExitGoesThroughTheSkillPanelAndCleansUpToLoginKeepingTheBestDay()
    {
        Game game = Start();
        // Wins day 1, buys WPN010701 from the supply tab and starts day 2.
        game.Run("kill", "kill", "frames 400", "click panelPassReward/goBtnOK", "frames 5", "click panelRankUpgrade/goBtnOK", "frames 5",
            "click toggle_shopSupply", "click shopSupply/WPN010701/goBtnBuy", "click PanelShop(Clone)/goBtnStartGame", "frames 700");
        // SKL000009 at level 1 gives the 50 souls the comment below counts.
        Skill("SKL000009", 1);

        game.Run("hurt 100", "frames 250", "click panelDie/goBtnExit", "frames 5");
        // Exit from the death panel passes through the skill panel before Login.
        Assert.Contains("PanelSkillUpgrade(Clone)]", game.Show());

        game.Run("click PanelSkillUpgrade(Clone)/goBtnContinue", "frames 60");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        // Cleanup resets the day to 0 but keeps MaxDays at 2, the best day reached.
        Assert.Equal(0, Game.User.DayCount);
        Assert.Equal(2, Game.User.MaxDays);
        Assert.Equal(100, Game.User.Hp);
        // Develop mode adds 10000 coins and 5000 souls at the login; the soul skill kept 50.
        Assert.Equal(10000, Game.User.Coin);
        Assert.Equal(5050, Game.User.Soul);
        Assert.True(Game.User.IsDeathBoot);
        // After the cleanup the weapon archive holds no entry under the grenade id.
        Assert.Null(GlobalDataBase.Instance.QueryWeaponDataInArchive(PropData.PROP_ID_GRENADE));
        Assert.Equal(48, Bullets("WPN010201"));
    }

    [Fact]
    public void QuittingOnTheDeathPanelCleansUpAtTheNextStart()
    {
        Game game = Start();
        // Quitting while the death panel shows skips the exit path, so the cleanup runs at the
        // next start on the same save folder.
        game.Run("hurt 100", "frames 250", "quit");

        // A Game given the old SaveDir loads the save the quit left.
        Game next = new Game(game.SaveDir);
        Assert.Contains("panelLoginMainUI]", next.Show());
        Assert.Equal(0, Game.User.DayCount);
        Assert.True(Game.User.IsDeathBoot);
        Assert.False(Game.User.IsDeathCleanUp);
    }

    [Fact]
    public void PausePanelButtonsAndTheSensitivitySlider()
    {
        Game game = Start();
        game.Run("click goBtnPause", "frames 2", "slide touchSensitive 0.8", "click panelPause/goBtnSound");
        Assert.Equal(0f, Time.timeScale);
        // The slider writes its value into the user data right away.
        Assert.Equal(0.8f, Game.User.OpSensitive);
        Assert.False(Game.User.IsSoundOn);
        Assert.True(AudioListener.pause);
        Assert.Contains("goBtnSound toggle=False", game.Show());

        game.Run("click panelPause/goBtnReset", "click panelPause/goBtnInvulnerable");
        // Reset puts the slider back to 0.50 and sound back on.
        Assert.Contains("touchSensitive value=0.50", game.Show());
        Assert.True(Game.User.IsSoundOn);

        game.Run("click panelPause/goBtnResume", "frames 2", "hurt 50");
        Assert.Equal(1f, Time.timeScale);
        // The invulnerable button keeps Hp at 100 after hurt 50.
        Assert.Equal(100, Game.User.Hp);

        game.Run("click goBtnPause", "frames 2", "click panelPause/goBtnRestart", "frames 60");
        // The log line written on each battle entry must appear twice: the first start and the
        // restart.
        Assert.Equal(2, Engine.Log.Count(line => line == "进入战斗场景"));

        // Continue clears the restarted dialogue so the pause button can be reached.
        game.Run("click dialogue1/goWidgetRoot/goBtnContinue", "click goBtnPause", "frames 2", "click panelPause/goBtnExit", "frames 60");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AWaveShowsItsDayAndItsEndPaysDiamondsShowsTheBannerAndOpensTheReward()
    {
        Game game = Start();
        Assert.Equal("1", Label("goWidgetWaveNum/waveNumLabel"));
        int diamonds = Game.User.Diamond;

        game.Run("kill", "kill", "frames 2");
        Assert.Contains("goWidgetWaveCompelete/waveCompeleteLabel", game.Show());
        // The range leaves room for diamonds dropped by the two kills on top of the wave's 2.
        Assert.InRange(Game.User.Diamond - diamonds, 2, 4);
        // The day count and MaxDays move to 2 as soon as the wave ends, before the reward panel.
        Assert.Equal(2, Game.User.DayCount);
        Assert.Equal(2, Game.User.MaxDays);

        game.Run("frames 400");
        Assert.Contains("rewardLabel = \"+2\"", game.Show());
        // After 400 frames the banner is gone and the reward panel shows the day 1 reward of 2.
        Assert.DoesNotContain("waveCompeleteLabel", game.Show());
    }

    [Fact]
    public void RewardOkOpensTheRankUpOnANewRankElseTheShop()
    {
        Game game = Start();
        game.Run("kill", "kill", "frames 400", "click panelPassReward/goBtnOK", "frames 5");
        // MaxDays 2 reaches the next rank, so Rank_02 is shown before the shop.
        Assert.Contains("rankSprite sprite=Rank_02", game.Show());

        game.Run("click panelRankUpgrade/goBtnOK", "frames 5");
        Assert.Contains("PanelShop(Clone)]", game.Show());

        game.Run("click PanelShop(Clone)/goBtnStartGame", "frames 700");
        Assert.Equal("2", Label("waveNumLabel"));
        // Day 2 needs 3 kills.
        Assert.Equal("0/3", Label("killTargetLabel"));

        game.Run("kill", "kill", "kill", "frames 400", "click panelPassReward/goBtnOK", "frames 5");
        Assert.Contains("PanelShop(Clone)]", game.Show());
        // MaxDays 3 is still Rank_02, so the reward goes straight to the shop.
        Assert.DoesNotContain("panelRankUpgrade]", game.Show());
    }

    [Fact]
    public void TheLastDayWrapsTheWeekIntoTheWeeklyDialogueThenLoginThenTheHud()
    {
        Game game = Start();
        DieToLogin(game);
        // A run after a death, opened by the second dialogue and played past invulnerability.
        game.Run("click panelLoginMainUI/goBtnStartGame", "frames 5", "click PanelShop(Clone)/goBtnStartGame", "frames 60",
            "click dialogue2/goWidgetRoot/goBtnContinue", "frames 600");

        // The diamond reward for days 1 to 7, matching TheDiamondRewardGrowsWithTheDay.
        int[] rewards = { 2, 5, 8, 8, 8, 10, 10 };
        for (int day = 1; day <= 7; day++)
        {
            // day + 1 kills, the day's target: 2 on day 1, 3 on day 2.
            for (int i = 0; i <= day; i++)
            {
                game.Run("kill");
            }
            game.Run("frames 400");
            Assert.Contains("rewardLabel = \"+" + rewards[day - 1] + "\"", game.Show());
            game.Run("click panelPassReward/goBtnOK", "frames 5");
            if (day < 7)
            {
                // The rank-up panel opens only on days that reach a new rank, so it is clicked
                // only when shown.
                if (game.Show().Contains("panelRankUpgrade]"))
                {
                    game.Run("click panelRankUpgrade/goBtnOK", "frames 5");
                }
                game.Run("click PanelShop(Clone)/goBtnStartGame", "frames 700");
            }
        }
        // Winning day 7 opens the third dialogue, raises the week to 2, sets the day back to 1 and
        // MaxDays to 8.
        Assert.Contains("dialogue3/goWidgetRoot/Dialogue3_Line1", game.Show());
        Assert.Equal(2, Game.User.WeekCount);
        Assert.Equal(1, Game.User.DayCount);
        Assert.Equal(8, Game.User.MaxDays);

        game.Run("click dialogue3/goWidgetRoot/goBtnContinue", "frames 60");
        // The dialogue's continue leads to Login, whose main panel shows the new week.
        Assert.Contains("weekLabel = \"2\"", game.Show());

        game.Run("click panelLoginMainUI/goBtnStartGame", "frames 5", "click PanelShop(Clone)/goBtnStartGame", "frames 60");
        Assert.Contains("panelBattleMainUI]", game.Show());
        // The run after the weekly dialogue shows no dialogue.
        Assert.DoesNotContain("panelDialogue]", game.Show());
    }

    [Fact]
    public void CountdownShowsTheRoundedSecondsWhileItRuns()
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 300", "click dialogue1/goWidgetRoot/goBtnContinue", "frames 60");
        // 60 frames into the countdown it shows 4; 120 more frames bring it to 2, and 200 more
        // remove it.
        Assert.Equal("4", Label("countDownLabel"));

        game.Run("frames 120");
        Assert.Equal("2", Label("countDownLabel"));

        game.Run("frames 200");
        Assert.DoesNotContain("countDownLabel", game.Show());
    }

    [Fact]
    public void PausingTheAppSavesTheBulletsLeftUnlessTheShopChangedTheWeapons()
    {
        Game game = Start();
        game.Run("kill", "kill", "frames 400", "click panelPassReward/goBtnOK", "frames 5", "click panelRankUpgrade/goBtnOK", "frames 5",
            "click shopPistol/WPN010201/goBtnOneMag", "pause", "resume");
        Assert.Equal(12, Bullets("WPN010201"));

        game.Run("click PanelShop(Clone)/goBtnStartGame", "frames 60");
        Assert.Equal("12/0", Label("ammoLabel"));

        // Holds the fire button at screen point 1072, 180 for 30 frames, then pauses the app,
        // which saves what is left.
        game.Run("press goFireRoot/goMainBtn 1072 180", "frames 30", "release", "pause");
        int left = int.Parse(Label("ammoLabel").Split('/')[0]);
        Assert.InRange(left, 1, 11);
        Assert.Equal(left, Bullets("WPN010201"));
        // The bar shows left / 12 with two decimals; for example 6 left gives 0.50.
        Assert.Contains("ammoProgressBar value=" + ((float)left / 12).ToString("F2", System.Globalization.CultureInfo.InvariantCulture), game.Show());
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 5)]
    [InlineData(5, 8)]
    [InlineData(10, 10)]
    [InlineData(15, 12)]
    [InlineData(20, 16)]
    [InlineData(21, 18)]
    public void TheDiamondRewardGrowsWithTheDay(int day, int diamonds)
    {
        // 30 frames after OK are enough for the battle scene's PanelWave to exist.
        new Game().Run("click goBtnOk", "frames 30");
        PanelWave wave = UnityEngine.Object.FindObjectOfType<PanelWave>();

        // QueryRewardDiamond is private, so it is called through reflection with the day as its
        // only argument.
        MethodInfo query = typeof(PanelWave).GetMethod("QueryRewardDiamond", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(diamonds, query.Invoke(wave, new object[] { day }));
    }

    // ---- helpers ----

    /// <summary>A first start played into day 1's wave, past the 8 s of invulnerability.</summary>
    private static Game Start(Game game = null)
    {
        // Taking a game lets a test set skills on a fresh game before the battle starts.
        game = game ?? new Game();
        game.Run("click goBtnOk", "frames 300", "click dialogue1/goWidgetRoot/goBtnContinue", "frames 600");
        return game;
    }

    private static void DieToLogin(Game game)
    {
        // 250 frames after death let the fade reach the death panel; 60 after the skill panel let
        // Login load.
        game.Run("hurt 100", "frames 250", "click panelDie/goBtnExit", "frames 5", "click PanelSkillUpgrade(Clone)/goBtnContinue", "frames 60");
    }

    private static FPSPlayer Player()
    {
        // The player is reached through the main camera's CameraControl.
        return Camera.main.GetComponent<CameraControl>().playerObj.GetComponent<FPSPlayer>();
    }

    private static string Label(string path)
    {
        // The path may be partial, as "hpLabel" or "panelBattleMainUI/coinLabel"; Host.Find throws
        // ArgumentException when nothing matches.
        return Host.Find(path).GetComponent<UILabel>().text;
    }

    private static int Bullets(string weaponID)
    {
        // The archive query gives null for a weapon not archived, so this throws there rather than
        // returning 0.
        return GlobalDataBase.Instance.QueryWeaponDataInArchive(weaponID).Bullet;
    }

    private static void Skill(string skillID, int level)
    {
        // Writes the level straight into the archive, with no souls spent.
        GlobalDataBase.Instance.UpdateSkillDataInArchive(new ArchiveSkillData { ID = skillID, Level = level });
    }
}
