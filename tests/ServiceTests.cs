/*
 * Drives a fresh or saved Game through scripted clicks and frame steps, then checks what the
 * analytics, ad and promotion-icon code leaves in Engine.Log, in the save directory and in the
 * tree returned by Game.Show. Logged matches log lines by prefix, so an assertion sees anything
 * still in Engine.Log, including lines from earlier steps unless a test clears the log first.
 * Saved and WriteTrigger put an online-params file into a save directory before a new Game is
 * started on it, and Slot builds one promotion slot's keys for that file. Until polls with real
 * sleeps because icon downloads are not tied to the frame count.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Jobs 49–51: analytics, ads, promotion icon downloads.</summary>
public class ServiceTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BattleDaysReachAnalytics(bool lastDay)
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 120");
        // Day is 1, or on the last day the number of waves. Only the last day should raise
        // WeekCount from 1 to 2 and log the week event checked below.
        int day = lastDay ? UnityEngine.Object.FindObjectOfType<WaveManager>().waves.Length : 1;
        Game.User.DayCount = day;

        game.Run("click goBtnContinue", "frames 400");
        // Runs at most 20 rounds of a kill and 30 frames, and stops as soon as the level-complete
        // line appears. If it never appears, the assertions below still fail.
        for (int i = 0; i < 20 && !Logged("DataEye: level complete"); i++)
        {
            game.Run("kill", "frames 30");
        }

        Assert.True(Logged("DataEye: level begin " + day));
        Assert.True(Logged("DataEye: level complete " + day));
        // Assert.Equal against lastDay checks both cases: the week event must appear after the
        // last day and must not appear after day 1.
        Assert.Equal(lastDay, Logged("DataEye: onEvent 周目 2"));
        Assert.Equal(lastDay ? 2 : 1, Game.User.WeekCount);
    }

    [Fact]
    public void LoginAndShopClicksReachAnalytics()
    {
        // Slot 2 gives the promotion widget's item 2 the sn name "sn2", which the click on
        // widgetADItem/goWidgetRoot/2 is expected to log.
        Game game = Saved(Slot(2, "file:///none.png", 0));

        game.Run("frames 10", "click goBtnRate", "click goBtnShare", "click widgetADItem/goWidgetRoot/2",
            "click goBtnStartGame", "frames 5", "click freeCoin/goBtnBuy", "frames 5");

        Assert.True(Logged("DataEye: onEvent 点击评分 登录页面"));
        Assert.True(Logged("DataEye: onEvent 点击分享 登录页面"));
        Assert.True(Logged("DataEye: onEvent 点击内推广告 sn2"));
        // The ad-button event is matched only up to its trailing space, so any text after it is
        // accepted.
        Assert.True(Logged("DataEye: onEvent 点击广告按钮 "));
    }

    [Fact]
    public void BannerOnPanelsAndInterstitialRewardOnNextScene()
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 120");
        Assert.True(Logged("Ads: banner shown"));
        Assert.False(Logged("Ads: interstitial shown"));

        game.Run("click goBtnContinue", "frames 30", "click goBtnPause", "frames 5");
        // The log is cleared after the pause, so the interstitial line asserted below can only
        // come from the exit click and the frames after it.
        Engine.Log.Clear();
        game.Run("click goBtnExit", "frames 200");

        Assert.True(Logged("Ads: interstitial shown"));
        string shown = game.Show();
        Assert.Contains("PanelToast(Clone)]", shown);
        Assert.Contains("tostLabelTitle2 = \"+10\"", shown);
    }

    [Fact]
    public void InterstitialRewardIsGrantedOnceAndCleared()
    {
        Game game = new Game();
        game.Run("click goBtnOk", "frames 120", "click goBtnContinue", "frames 30", "click goBtnPause",
            "frames 5", "click goBtnExit", "frames 200");
        // Assert.Single requires the reward line exactly once after the exit. The flag is already
        // cleared by then, which is what stops a second grant.
        Assert.Single(Engine.Log, line => line.StartsWith("插屏广告奖励"));
        Assert.False(GlobalGoogleAds.Instance.HasInterstitialReward);
        int diamond = Game.User.Diamond;

        // A second scene load, to Map_00, must leave both the reward line count and the diamond
        // total unchanged.
        game.Run("click goBtnOk", "frames 200");

        Assert.Equal("Map_00", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Single(Engine.Log, line => line.StartsWith("插屏广告奖励"));
        Assert.Equal(diamond, Game.User.Diamond);
    }

    [Fact]
    public void NewerIconsAreDownloadedSavedAndShownEvenUnderTheLanguagePanel()
    {
        // The two icons get different sizes so the shown textures can be told apart by their
        // dimensions.
        string a = Png(64, 64), b = Png(32, 48);
        // A first start: login main is hidden under the language panel when the icons arrive.
        string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveDir);
        // Slot 2 is left out, so its archived icon version stays 0, which gives the expected
        // versions {2, 0, 1}.
        WriteTrigger(saveDir, Slot(1, a, 2), Slot(3, b, 1));
        Game game = new Game(saveDir);

        Until(game, "保存icon=1");
        Until(game, "保存icon=3");

        // Each downloaded icon is saved under its slot number with exactly the bytes of the source
        // file.
        Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(Path.Combine(game.SaveDir, "1.png")));
        Assert.Equal(File.ReadAllBytes(b), File.ReadAllBytes(Path.Combine(game.SaveDir, "3.png")));
        ArchiveADData ad = GlobalDataBase.Instance.QueryADDataInArchive();
        Assert.Equal(new[] { 2, 0, 1 }, new[] { ad.ADIconVersion1, ad.ADIconVersion2, ad.ADIconVersion3 });
        Assert.DoesNotContain("panelLoginMainUI", game.Show());
        // The login main panel is not in the shown tree, but GetComponentInChildren(true) also
        // reaches inactive children, so the icon textures can be checked while the panel is
        // hidden.
        WidgetADItem item = LoginUIController.Instance.panelStack.panelLoginMainUI.GetComponentInChildren<WidgetADItem>(true);
        Texture icon1 = item.goADItem1.GetComponentInChildren<UITexture>(true).mainTexture;
        Texture icon3 = item.goADItem3.GetComponentInChildren<UITexture>(true).mainTexture;
        Assert.Equal("64x64 32x48", icon1.width + "x" + icon1.height + " " + icon3.width + "x" + icon3.height);
    }

    [Fact]
    public void FailedDownloadKeepsOldIconAndVersionAndSameVersionIsNotFetched()
    {
        string a = Png(64, 64), b = Png(32, 48);
        // The first run saves both icons at version 1, so the second run has a local copy and a
        // version to compare against.
        Game game = Saved(Slot(1, a, 1), Slot(3, b, 1));
        Until(game, "保存icon=1");
        Until(game, "保存icon=3");
        game.Run("quit");
        // The new trigger raises slot 1 to version 2 with a path that does not exist. Slot 3 keeps
        // version 1 but points to a different 8x8 image.
        WriteTrigger(game.SaveDir, Slot(1, "file:///no/such/icon.png", 2), Slot(3, Png(8, 8), 1));

        game = new Game(game.SaveDir);
        Until(game, "数据请求错误！");

        // Slot 3's version is unchanged, so no request for it may be logged even though its icon
        // path changed.
        Assert.False(Logged("请求icon=3"));
        Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(Path.Combine(game.SaveDir, "1.png")));
        Assert.Equal(1, GlobalDataBase.Instance.QueryADDataInArchive().ADIconVersion1);
        // The 64x64 size shows that the old slot 1 icon is still displayed after the failed
        // download.
        Assert.Contains("goWidgetRoot/1/icon texture=64x64", game.Show());
    }

    // ---- helpers ----

    private static bool Logged(string start)
    {
        // Matches by prefix, so callers can leave out trailing text such as day numbers or slot
        // names.
        return Engine.Log.Any(line => line.StartsWith(start));
    }

    /// <summary>A saved game (past the first boot) whose online params name these promotion slots.</summary>
    private static Game Saved(params string[] slots)
    {
        // This first Game only produces a save directory with IsFirstBoot set to false. The
        // trigger is written after it quits and before the second Game starts on the same
        // directory.
        Game game = new Game();
        Game.User.IsFirstBoot = false;
        game.Run("quit");
        WriteTrigger(game.SaveDir, slots);
        return new Game(game.SaveDir);
    }

    /// <summary>A promotion slot's keys; icon is a file path or URL.</summary>
    private static string Slot(int n, string icon, int version)
    {
        return "\"IsADValid" + n + "\":true,\"ADName" + n + "\":\"App" + n + "\",\"ADIcon" + n + "\":\"" + new Uri(icon).AbsoluteUri
            + "\",\"ADIconVersion" + n + "\":" + version + ",\"ADUrl" + n + "\":\"https://example.invalid/" + n + "\",\"ADSNName" + n + "\":\"sn" + n + "\"";
    }

    private static void WriteTrigger(string saveDir, params string[] slots)
    {
        // All slots go into one object with ChannelID "ALL", wrapped in a one-element JSON array
        // written as text.
        string trigger = "[{\"ChannelID\":\"ALL\"," + string.Join(",", slots) + "}]";
        // Serializing the text makes Trigger a JSON string that holds escaped JSON, not a nested
        // object.
        string json = "{\"Trigger\":" + System.Text.Json.JsonSerializer.Serialize(trigger) + "}";
        File.WriteAllText(Path.Combine(saveDir, DCConfigParams.ParamsFileName), json);
    }

    /// <summary>A PNG file of the given size (header enough for Texture2D.LoadImage).</summary>
    private static string Png(int width, int height)
    {
        // Width and height are written at offsets 16 and 20 and reversed from BitConverter's bytes
        // so that they read big-endian, the byte order PNG uses for these fields.
        byte[] png = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        BitConverter.GetBytes(width).Reverse().ToArray().CopyTo(png, 16);
        BitConverter.GetBytes(height).Reverse().ToArray().CopyTo(png, 20);
        png[24] = (byte)(width + height);
        string path = Path.Combine(Path.GetTempPath(), "icon-" + Guid.NewGuid().ToString("N") + ".png");
        File.WriteAllBytes(path, png);
        return path;
    }

    /// <summary>Runs frames until a log line starts with the text; downloads take real time.</summary>
    private static void Until(Game game, string start)
    {
        // At most 300 rounds of 2 frames plus 10 ms sleep, about 3 s of sleeping, before the
        // assertion fails and names the missing prefix.
        for (int i = 0; i < 300 && !Logged(start); i++)
        {
            game.Run("frames 2");
            Thread.Sleep(10);
        }
        Assert.True(Logged(start), "no log line " + start);
    }
}
