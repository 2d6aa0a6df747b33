/*
 * Drives the battle touch pads with press, drag, release, tap and frame commands, then checks the
 * Player, Weapon and NPC log lines and the positions, alpha, width and color shown in the
 * Game.Show tree. Battle brings a new save into its first battle past the dialogue, AllWeapons
 * grants every weapon from the pause panel, and Lines returns only the log lines its commands
 * added that start with a prefix. The final theory builds GameObjects directly after Engine.Reset
 * and tests WidgetAimBase.IsHitEnemy on a single raycast hit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TouchTests
{
    const string Fire = "fireDPad/goFireRoot/goMainBtn";

    [Fact]
    public void MovePadHasADeadZonePerAxisAClampAndFadesAfterRelease()
    {
        Game game = Battle();
        // Before any touch, the move pad root rests at (-1.20, -0.50) with alpha 0.
        Assert.Contains("/moveDPad/goMoveBtnRoot at (-1.20, -0.50, 0.00) alpha=0.00", game.Show());

        // The 0.5 px drag logs no move. The 30 px x drag gives 0.40 while the 0.5 px y part is
        // dropped, so the dead zone applies per axis. The far drag is clamped to (1.00, -1.00).
        List<string> moves = Lines(game, "Player move", "press moveDPad/goTouchArea 200 200", "drag 200.5 200", "frames 2",
            "drag 230 200.5", "frames 2", "drag 400 100", "frames 2");
        string held = game.Show();
        List<string> released = Lines(game, "Player move", "release", "frames 2");
        string afterRelease = game.Show();
        game.Run("frames 60");

        Assert.Equal(new[] { "Player move (0.40, 0.00)", "Player move (1.00, -1.00)" }, moves);
        // While the pad is held, its root has no position and alpha line. The background circle
        // sits at the press point, and the knob is offset from it.
        Assert.DoesNotContain("goMoveBtnRoot at", held);
        Assert.Contains("/goBgCircle sprite=goBgCircle at (-1.22, -0.44, 0.00)", held);
        Assert.Contains("/goMainBtn sprite=goMainBtn at (-0.86, -0.62, 0.00)", held);
        Assert.Equal(new[] { "Player move (0.00, 0.00)" }, released);
        // On release, the knob returns to the circle's center and a zero move is logged. After 60
        // frames, the root is back at rest with alpha 0.
        Assert.Contains("/goMainBtn sprite=goMainBtn at (-1.22, -0.44, 0.00)", afterRelease);
        Assert.Contains("/moveDPad/goMoveBtnRoot at (-1.20, -0.50, 0.00) alpha=0.00", game.Show());
    }

    [Theory]
    [InlineData("0.5", "0.31", "2.50")]
    [InlineData("0.05", "0.14", "1.10")]
    public void LookPadScalesBySensitivityDampsTheFirstMovesAndStopsOnRelease(string sensitivity, string damped, string full)
    {
        Game game = Battle();
        game.Run("click goBtnPause", "slide touchSensitive " + sensitivity, "click goBtnResume");

        // Expected looks are one damped value, one full value, 16.50 after the extra frame
        // whatever the sensitivity, and zero on release. With sensitivity 0.5 the first two are
        // 0.31 and 2.50. With 0.05 they are 0.14 and 1.10.
        List<string> looks = Lines(game, "Player look", "press lookDPad/goTouchArea 900 400", "drag 909 400", "drag 918 400",
            "drag 927 400", "drag 936 400", "drag 945 400", "drag 1145 400", "frames 1", "drag 1345 400", "release", "frames 2");

        Assert.Equal(new[] { "(" + damped + ", 0.00)", "(" + full + ", 0.00)", "(16.50, 0.00)", "(0.00, 0.00)" },
            looks.Select(line => line.Substring("Player look ".Length)));
    }

    [Fact]
    public void FirePadFiresWhileHeldAndTurnsIntoLookingPastItsDistance()
    {
        Game game = Battle();
        AllWeapons(game);

        // A 0.3 px drag leaves the button in place. The first shot takes the pistol from 12 to 11
        // of 48 bullets.
        List<string> held = Lines(game, "Player", "press " + Fire + " 1072 180", "drag 1072.3 180", "frames 2");
        string still = game.Show();
        game.Run("drag 1100 200", "drag 1120 210", "frames 2");
        string moved = game.Show();
        // The drag to x 600 leaves the button where the earlier drags put it, at (1.33, -0.42).
        // The logged look at (0.69, 0.69) shows that dragging past the button's distance turns
        // into looking.
        game.Run("drag 600 210");
        string outside = game.Show();
        List<string> released = Lines(game, "Player", "release", "frames 2");

        Assert.Equal(new[] { "Player fire held: True" }, held);
        Assert.Contains("Weapon WPN010201 fires, bullets 11/48", Engine.Log);
        Assert.Contains("/fireDPad/goFireRoot/goMainBtn sprite=FireButton at (1.20, -0.50, 0.00)", still);
        Assert.Contains("/fireDPad/goFireRoot/goMainBtn sprite=FireButton at (1.33, -0.42, 0.00)", moved);
        Assert.Contains("Player look (0.69, 0.69)", Engine.Log);
        Assert.Contains("/fireDPad/goFireRoot/goMainBtn sprite=FireButton at (1.33, -0.42, 0.00)", outside);
        Assert.Equal(new[] { "Player fire held: False" }, released);
    }

    [Fact]
    public void SniperHidesTheFireButtonWhilePressedAndTheCrosshair()
    {
        Game game = Battle();
        AllWeapons(game);
        // Three next-weapon clicks reach sniper WPN010401, whose view shows no crosshair.
        game.Run("click goBtnSelectNext", "click goBtnSelectNext", "click goBtnSelectNext", "frames 2");
        string sniper = game.Show();

        // A held press on the sniper logs zoom held, fades the fire root to alpha 0 and fires
        // once, leaving 4/20 bullets. After release, the root line is gone.
        game.Run("press " + Fire + " 1072 180", "frames 2");
        string pressed = game.Show();
        List<string> zoom = Lines(game, "Player zoom", "release", "frames 2");

        Assert.Contains("Weapon in hand: WPN010401", Engine.Log);
        Assert.Contains("Player zoom held: True", Engine.Log);
        Assert.Equal(new[] { "Player zoom held: False" }, zoom);
        Assert.DoesNotContain("crossHair", sniper);
        Assert.Contains("/fireDPad/goFireRoot at (1.20, -0.50, 0.00) alpha=0.00", pressed);
        Assert.Contains("Weapon WPN010401 fires, bullets 4/20", Engine.Log);
        Assert.DoesNotContain("goFireRoot at", game.Show());
    }

    [Fact]
    public void PauseBreaksTheHeldMoveAndFirePads()
    {
        Game game = Battle();
        game.Run("press moveDPad/goTouchArea 200 200", "drag 260 200", "frames 2");
        // A 60 px drag gave 0.80, where 30 px gave 0.40 in the first test. Pausing logs a zero
        // move, and the next pause also releases the held fire button.
        List<string> move = Lines(game, "Player", "click goBtnPause", "frames 2");
        game.Run("click goBtnResume", "release", "press " + Fire + " 1072 180", "frames 2");
        List<string> fire = Lines(game, "Player", "click goBtnPause", "frames 2");
        game.Run("release", "click goBtnResume");

        Assert.Contains("Player move (0.80, 0.00)", Engine.Log);
        Assert.Equal(new[] { "Player move (0.00, 0.00)" }, move);
        Assert.Equal(new[] { "Player fire held: False" }, fire);
    }

    [Fact]
    public void CrosshairWidensWithEachShotRecoversAndTurnsRedOverAnEnemy()
    {
        Game game = Battle();
        AllWeapons(game);
        // One shot widens the crosshair to width 105. After 120 frames it shows no width, and
        // after 300 more an enemy under it turns it red. The next shot logs a single hit of 20
        // that leaves 80 hit points.
        game.Run("press " + Fire + " 1072 180", "frames 2");
        string shot = game.Show();
        game.Run("release", "frames 120");
        string recovered = game.Show();
        game.Run("frames 300");
        string enemy = game.Show();
        List<string> hits = Lines(game, "NPC", "press " + Fire + " 1072 180", "release");

        Assert.Contains("/crossHair sprite= at (0.00, 0.00, 0.00) width=105", shot);
        // The trailing \n requires the line to end right after the position, with no width or
        // color. Removing \r handles CRLF output.
        Assert.Contains("/crossHair sprite= at (0.00, 0.00, 0.00)\n", recovered.Replace("\r", ""));
        Assert.Contains("/crossHair sprite= at (0.00, 0.00, 0.00) color=red\n", enemy.Replace("\r", ""));
        Assert.Equal(new[] { "NPC Zombie(Clone) hit for 20, hit points 80" }, hits);
    }

    [Fact]
    public void CrosshairSpreadStopsAtItsCap()
    {
        Game game = Battle();
        PanelAimCrossHair aim = Object.FindObjectOfType<PanelAimCrossHair>();
        // Ten direct calls must stop at width 147. One frame is run so the widget shows the new
        // width.
        for (int shot = 0; shot < 10; shot++)
        {
            aim.ShotToDropAccuracy();
        }
        game.Run("frames 1");

        Assert.Contains("/crossHair sprite= at (0.00, 0.00, 0.00) width=147", game.Show());
    }

    [Fact]
    public void AimAssistHoldsTheEnemyPassesToTheNextWhenItDiesUntilALookTurnsAwayAndShotsThenMiss()
    {
        Game game = Battle();
        AllWeapons(game);
        // During the first 310 frames, aim assist logs follow on once. Killing the target logs
        // nothing new and the assist moves to a different enemy, with the crosshair still red.
        List<string> wave = Lines(game, "Player aim", "frames 310");
        WidgetFollowAim follow = Object.FindObjectOfType<WidgetFollowAim>();
        GameObject first = follow.AimTargetEnemy;
        List<string> killed = Lines(game, "Player aim", "kill", "frames 2");
        string next = game.Show();
        Assert.Empty(killed);
        Assert.True(follow.AimTargetEnemy != null && follow.AimTargetEnemy != first);
        Assert.Contains("color=red", next);

        // A look drag turns follow off and clears the red crosshair. The shot still fires, but no
        // NPC line is logged.
        List<string> look = Lines(game, "Player aim", "press lookDPad/goTouchArea 900 400", "drag 902 400", "drag 904 400",
            "drag 906 400", "drag 908 400", "drag 1008 400", "frames 2", "release", "frames 2");
        string away = game.Show();
        // The empty prefix collects every line the commands logged.
        List<string> shots = Lines(game, "", "press " + Fire + " 1072 180", "release", "frames 2");

        Assert.Equal(new[] { "Player aim follow: True" }, wave);
        Assert.Equal(new[] { "Player aim follow: False" }, look);
        Assert.DoesNotContain("color=red", away);
        Assert.Contains("Weapon WPN010201 fires, bullets 11/48", shots);
        Assert.DoesNotContain(shots, line => line.StartsWith("NPC"));
    }

    [Fact]
    public void PainOverlayFlashesAgainOnASecondHit()
    {
        Game game = Battle();
        // Twenty frames after the first hit, the overlay is fading at alpha 0.61. A second hit
        // makes its alpha line disappear, and 60 frames later it reads alpha 0.
        game.Run("frames 500", "hurt 10", "frames 20");
        string fading = game.Show();
        game.Run("hurt 10");
        string again = game.Show();
        game.Run("frames 60");

        Assert.Contains("/widgetPain/goWidgetRoot/goPain at (0.00, 0.00, 0.00) alpha=0.61", fading);
        Assert.DoesNotContain("goPain", again);
        Assert.Contains("/widgetPain/goWidgetRoot/goPain at (0.00, 0.00, 0.00) alpha=0.00", game.Show());
    }

    [Fact]
    public void FpsCounterShowsTheFramesOfTheLastSecond()
    {
        Game game = Battle();
        game.Run("frames 200");

        // The pattern accepts 60 or 61 frames in the last second.
        Assert.Matches("\\[WidgetFPS\\]\\s+/goWidgetRoot/fpsLabel = \"FPS: 6[01]\"", game.Show());
    }

    [Fact]
    public void TouchEffectPlaysWhereTheScreenIsTapped()
    {
        Game game = new Game();
        // Taps at the screen center (640, 360) and the corner (1280, 0) play at world (0, 0) and
        // (1.78, -1.00).
        List<string> played = Lines(game, "ParticleSystem", "tap 640 360", "tap 1280 0", "frames 2");

        Assert.Equal(new[] { "ParticleSystem Sparks plays at (0.00, 0.00, 0.00)", "ParticleSystem Sparks plays at (1.78, -1.00, 0.00)" }, played);
    }

    [Theory]
    [InlineData(13, true, true, true)]
    [InlineData(0, true, true, false)]
    [InlineData(13, true, false, false)]
    [InlineData(13, false, true, true)]
    public void EnemyIsAnEnabledAiOnTheEnemyLayer(int layer, bool characterDamage, bool aiEnabled, bool enemy)
    {
        // Engine.Reset clears earlier objects, so the raycast below can only hit this collider.
        Engine.Reset();
        GameObject npc = new GameObject("npc");
        AI ai = npc.AddComponent<AI>();
        ai.enabled = aiEnabled;
        // Without CharacterDamage, a separate part carries a LocationDamage that points to the AI,
        // and the layer and collider go on that part. By the data rows, only layer 13 with an
        // enabled AI counts as an enemy.
        GameObject part = npc;
        if (!characterDamage)
        {
            part = new GameObject("part");
            part.AddComponent<LocationDamage>().AIComponent = ai;
        }
        else
        {
            npc.AddComponent<CharacterDamage>();
        }
        part.layer = layer;
        // The collider sits 5 units along z. The ray from the origin along z, 100 long with a mask
        // of every layer, hits it.
        part.AddComponent<Collider>().transform.position = new Vector3(0, 0, 5);
        RaycastHit hit;

        Assert.True(Physics.Raycast(Vector3.zero, new Vector3(0, 0, 1), out hit, 100, ~0));
        Assert.Equal(enemy, WidgetAimBase.IsHitEnemy(hit));
    }

    // ---- helpers ----

    static Game Battle()
    {
        Game game = new Game();
        // Confirms the first dialogue and waits 60 frames, so the battle pads are active.
        game.Run("click goBtnOk", "frames 120", "click dialogue1/goWidgetRoot/goBtnContinue", "frames 60");
        return game;
    }

    static void AllWeapons(Game game)
    {
        game.Run("click goBtnPause", "click goBtnGetALLWeapon", "click goBtnResume", "frames 2");
    }

    /// <summary>The lines starting with the prefix that the commands printed.</summary>
    static List<string> Lines(Game game, string prefix, params string[] commands)
    {
        // Remembers the log length, so only lines added by these commands are returned.
        int from = Engine.Log.Count;
        game.Run(commands);
        return Engine.Log.Skip(from).Where(line => line.StartsWith(prefix)).ToList();
    }
}
