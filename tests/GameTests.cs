/*
 * Integration tests that play the game's scenes frame by frame and check what each frame leaves
 * behind. Each test loads a scene through Engine, then advances time with Wait, Press or Click. It
 * then inspects the GUI items drawn that frame, the spawned objects counted by name, the runner's
 * transform, and the PlayerPrefs values. Engine and the game scripts keep their state in statics,
 * so the constructor resets it before every test. The helpers always set their input before
 * running the frame that must see it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through the stand-in's frames, on mazedef.txt: the runner starts at
/// (1,1) facing north, passes key 0 at (1,3) and the bridge at (1,5), stops at the wall of row 9,
/// turns right to door 0 at (5,8) and the wall of column 10, turns left to door 1 at (9,13), which
/// has no key, and turns right to the star at (14,12).
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test, whatever
    /// state the previous one left behind.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        // Relative reads of mazedef.txt resolve against the output folder, and this undoes the
        // temporary folder set by the maze-file test.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Engine.Quit = false;
        // The default is a desktop platform, and only the swipe test switches to Android.
        Application.platform = RuntimePlatform.LinuxPlayer;
        // Cleared so that no language chosen in an earlier test carries over.
        StartScript.Language = null;
        LevelScript.SelLevel = 0;
        // The unlock and record state is reset both in the static copies and in PlayerPrefs,
        // because the scenes may read either one.
        LevelScript.RunMaxLevel[0] = 0;
        PlayerPrefs.SetInt("RunMaxLevel0", 0);
        PlayerPrefs.SetFloat("RecordTime_0", 0);
        Array.Clear(LevelScript.RecordTime);
    }

    static void Wait(float seconds)
    {
        // The frame count is seconds divided by deltaTime, rounded; if deltaTime were 0.02,
        // Wait(2.5f) would run 125 frames, and a zero wait runs none.
        for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0; frame--) Engine.Frame();
    }

    static void Press(KeyCode key)
    {
        // The key is queued before the frame so that this frame's update sees it.
        Engine.Keys.Add(key);
        Engine.Frame();
    }

    static void Click(string textureOrText)
    {
        // First throws if no button matches, which fails the test. Click(null) picks the first
        // button whose texture or text is null.
        var button = Engine.Drawn.First(d => d.kind == "button" && (d.texture == textureOrText || d.text == textureOrText));
        // The point is offset by one pixel so it falls inside the rectangle rather than on its
        // corner.
        Engine.Click = new Vector2(button.rect.x + 1, button.rect.y + 1);
        Engine.Frame();
    }

    /// <summary>
    /// Text is matched by prefix, so callers can leave off a trailing time or record.
    /// </summary>
    static bool Drawn(string textureOrStart) => Engine.Drawn.Any(d => d.texture == textureOrStart || d.text.StartsWith(textureOrStart));

    /// <summary>
    /// Objects made with Instantiate are named with the Unity "(Clone)" suffix, so counts by that
    /// name count only spawned copies.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    static Transform Runner => GameObject.Find("Master").transform;

    // From the start of a run, through both doors to the star.
    static void RunToTheStar()
    {
        // Each wait ends where the class summary's route needs the next turn: the row 9 wall, the
        // column 10 wall, door 1, and then the star.
        Wait(6);
        Press(KeyCode.RightArrow);
        Wait(8);
        Press(KeyCode.LeftArrow);
        Wait(2.5f);
        Press(KeyCode.RightArrow);
        Wait(3);
    }

    [Fact]
    public void MainGameBuildsTheMazeAndTheRunnerStartsOnItsStartCell()
    {
        Engine.Load("MainGame");
        Engine.Frame();
        // Each "W0" in the file becomes one wall cube.
        int walls = File.ReadAllText("mazedef.txt").Split("W0").Length - 1;
        Assert.Equal(walls, Count("cube_for0(Clone)"));
        // Cell (1,1) lies at world (3,3), so one cell spans 3 units; M0 faces north, which is 0
        // degrees.
        Assert.Equal((3f, 3f, 0f), (Runner.position.x, Runner.position.z, Runner.eulerAngles.y));
        Wait(1);
        // After one second the runner has not yet moved; after two it has.
        Assert.Equal(3f, Runner.position.z);
        Wait(1);
        Assert.True(Runner.position.z > 3.5f);
    }

    [Fact]
    public void MazeFileRulesSkipShortLinesFlipRowsAndEndAtZ()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Only the three rows before the "z" line count: 6 + 2 + 6 = 14 walls. The quote and comma
        // around the middle row are ignored.
        File.WriteAllText(Path.Combine(folder, "mazedef.txt"), "short\nW0W0W0W0W0W0\n\"W0..M1..S0W0\",\nW0W0W0W0W0W0\nz end of the layout\nW0W0W0W0W0W0\n");
        Directory.SetCurrentDirectory(folder);
        Engine.Load("MainGame");
        Engine.Frame();
        Assert.Equal((6, 3), (MakeCube.DefMaxX, MakeCube.DefMaxY));
        // A cell packs its letter in the high byte and its digit in the low byte. M1 sits at
        // column 2 of the middle row, giving world (6,3), and it faces east at 90 degrees.
        Assert.Equal(('M' << 8) + '1', MakeCube.TabDef[2, 1]);
        Assert.Equal((6f, 3f, 90f), (Runner.position.x, Runner.position.z, Runner.eulerAngles.y));
        Assert.Equal(14, Count("cube_for0(Clone)"));
    }

    [Fact]
    public void RunningThroughAKeyPicksItUpAndShowsItsIcon()
    {
        Engine.Load("MainGame");
        // After three seconds the runner has passed key 0 at z = 9.
        Wait(3);
        Assert.Equal(0, Count("fx1_key0(Clone)"));
        Assert.True(Drawn("GetOpenKey0Obj"));
        Assert.True(Drawn("You have got a triangle key."));
    }

    [Fact]
    public void FirstLevelHintsAtTheSpeedButtons()
    {
        Engine.Load("MainGame");
        Wait(9);
        Assert.False(Drawn("Too fast?"));
        // The hint first appears between 9 and 9.5 seconds.
        Wait(0.5f);
        Assert.True(Drawn("Too fast?"));
    }

    [Fact]
    public void ChineseSystemLanguageShowsTheChineseHints()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // LANG is changed only while Menu loads, so the Chinese choice must outlast the scene
        // change into MainGame.
        Environment.SetEnvironmentVariable("LANG", "zh_TW.UTF-8");
        Engine.Load("Menu");
        Environment.SetEnvironmentVariable("LANG", lang);
        Engine.Load("MainGame");
        Wait(3);
        Assert.True(Drawn("你得到一三角形鑰匙"));
    }

    [Fact]
    public void StandingOnABridgeRaisesTheEyeHeight()
    {
        Engine.Load("MainGame");
        Wait(2.5f);
        // 2.01 is the eye height on plain ground. The loop stops once z passes the bridge at z =
        // 15, capped at 100 frames.
        Assert.Equal(2.01f, Runner.position.y);
        for (int frame = 0; frame < 100 && Runner.position.z < 16; frame++) Engine.Frame();
        Assert.True(Runner.position.y > 2.8f);
    }

    [Fact]
    public void DoorsOpenOnlyWithTheirKey()
    {
        Engine.Load("MainGame");
        Wait(6);
        Assert.Equal(2, Count("pm_hmaps_door(Clone)"));
        Press(KeyCode.RightArrow);
        // Passing door 0 uses key 0: its lock, its door and its icon all disappear.
        Wait(4);
        Assert.Equal(0, Count("cu_lock0(Clone)"));
        Assert.Equal(1, Count("pm_hmaps_door(Clone)"));
        Assert.False(Drawn("GetOpenKey0Obj"));
        Wait(4);
        Assert.True(Runner.position.x > 20f);
        Press(KeyCode.LeftArrow);
        Wait(2.5f);
        // Door 1 has no key, so the runner stays at the same z and the lock stays.
        Assert.True(Drawn("This door needs"));
        float z = Runner.position.z;
        Wait(2);
        Assert.Equal(z, Runner.position.z);
        Assert.Equal(1, Count("cu_lock1(Clone)"));
        // Shown again, the map keeps one runner marker; hidden, it keeps none.
        GameObject.Find("Scripts").SendMessage("ShowMaps", 1, SendMessageOptions.RequireReceiver);
        Engine.Frame();
        Assert.Equal(1, Count("pm_hmaps_mast(Clone)"));
        GameObject.Find("Scripts").SendMessage("ShowMaps", 0, SendMessageOptions.RequireReceiver);
        Engine.Frame();
        Assert.Equal(0, Count("pm_hmaps_mast(Clone)"));
    }

    [Fact]
    public void ReachingTheStarSavesTheRecordExplodesAndPlayLoadsTheNextLevel()
    {
        Engine.Load("MainGame");
        RunToTheStar();
        Assert.Equal(1, PlayerPrefs.GetInt("RunMaxLevel0"));
        // The route takes between 15 and 20 seconds.
        Assert.InRange(PlayerPrefs.GetFloat("RecordTime_0"), 15f, 20f);
        Assert.Equal(1, Count("explosion(Clone)"));
        Click("myGUI_PB_Start");
        Wait(0.1f);
        Assert.True(Drawn("Level:2  Time:00:00"));
    }

    [Fact]
    public void ASlowerRunKeepsTheBetterRecord()
    {
        PlayerPrefs.SetFloat("RecordTime_0", 10f);
        Engine.Load("Level");
        Engine.Frame();
        // The level button's label carries the stored 10-second record.
        Click("Level 1  10.00 s");
        Wait(0.1f);
        RunToTheStar();
        Assert.Equal(1, PlayerPrefs.GetInt("RunMaxLevel0"));
        // The slower run leaves the 10-second record in place.
        Assert.Equal(10f, PlayerPrefs.GetFloat("RecordTime_0"));
    }

    [Fact]
    public void PlayAfterTheLastLevelGoesBackToTheLevelScene()
    {
        // SelLevel is zero-based, so 99 is level 100, which is stored as RunMaxLevel 100.
        LevelScript.SelLevel = 99;
        Engine.Load("MainGame");
        RunToTheStar();
        Assert.Equal(100, PlayerPrefs.GetInt("RunMaxLevel0"));
        Click("myGUI_PB_Start");
        Wait(0.1f);
        Assert.Equal(0, LevelScript.SelLevel);
        Assert.True(Drawn("Level 100  "));
    }

    [Fact]
    public void FromLevel76TheMapBlinksOffAndLevelsEndingIn8To10HaveFog()
    {
        Engine.Load("MainGame");
        // Level 1 still has its map after 40 seconds and has no fog.
        Wait(40);
        Assert.True(GameObject.Find("MapsCamera").camera.enabled);
        Assert.False(RenderSettings.fog);
        // SelLevel 77 is level 78, which ends in 8, so fog is on. Its map is still shown at 30
        // seconds and gone by 40.
        LevelScript.SelLevel = 77;
        Engine.Load("MainGame");
        Wait(30);
        Assert.True(GameObject.Find("MapsCamera").camera.enabled);
        Assert.True(RenderSettings.fog);
        Wait(10);
        Assert.False(GameObject.Find("MapsCamera").camera.enabled);
    }

    [Fact]
    public void LevelSceneListsTheUnlockedLevelsWithTheirRecordsAndStartsTheClickedOne()
    {
        PlayerPrefs.SetInt("RunMaxLevel0", 2);
        // Record keys are zero-based too, so RecordTime_1 is level 2; RunMaxLevel 2 lists levels 1
        // to 3.
        PlayerPrefs.SetFloat("RecordTime_1", 42.5f);
        Engine.Load("Level");
        Engine.Frame();
        Assert.Equal(3, Engine.Drawn.Count);
        Assert.True(Drawn("Level 2  42.50 s"));
        Assert.True(Drawn("Level 3"));
        Click("Level 2  42.50 s");
        Wait(0.1f);
        Assert.True(Drawn("Level:2  Time:00:00"));
    }

    [Fact]
    public void MenuStartLeadsToTheLevelChoice()
    {
        Engine.Load("Menu");
        Engine.Frame();
        Assert.True(Drawn("myGUI_Logo"));
        Click("myGUI_PB_Start");
        Wait(0.1f);
        Assert.True(Drawn("Level 1"));
    }

    [Fact]
    public void EscapeOnTheMenuQuits()
    {
        Engine.Load("Menu");
        Press(KeyCode.Escape);
        // This extra frame lets the quit take effect after the key frame.
        Engine.Frame();
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void MenuBackgroundMazeComesFromTheMazeFile()
    {
        Engine.Load("Menu");
        Engine.Frame();
        Assert.Equal(('M' << 8) + '0', DemoCube.TabDef[1, 1]);
        // The menu's animation reads the same maze table as the background.
        Assert.Equal(DemoCube.TabDef[17, 17], MenuAniProc.TabDef[17, 17]);
        Assert.Equal((3f, 3f), (DemoCube.MasterX, DemoCube.MasterZ));
        Assert.Equal((3f, 3f), (GameObject.Find("Master").transform.position.x, GameObject.Find("Master").transform.position.z));
        Assert.True(Count("cube_demo(Clone)") > 200);
    }

    [Fact]
    public void PromotionBannerShowsOnlineAndOpensItsAddress()
    {
        Engine.Load("Menu");
        Wait(0.1f);
        // Without WWW_ROOT only two items are drawn, and no banner is among them.
        Assert.Equal(2, Engine.Drawn.Count);
        Environment.SetEnvironmentVariable("WWW_ROOT", Path.Combine(AppContext.BaseDirectory, "../../../../stubs/www"));
        StringWriter output = new StringWriter();
        // Console output is captured to read the OpenURL line, and the finally block restores
        // stdout and the variable.
        Console.SetOut(output);
        try
        {
            Engine.Load("Menu");
            Wait(0.1f);
            Click(null);
            Engine.Frame();
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_ROOT", null);
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
        Assert.Contains("OpenURL http://apps.gamestudio.example/apps/games/", output.ToString());
    }

    [Fact]
    public void ArrowKeysTurnTheRunnerAndItsCompass()
    {
        Engine.Load("MainGame");
        Wait(2);
        Press(KeyCode.LeftArrow);
        // A left turn from north gives 270 degrees, and two right turns then give 90.
        Assert.Equal(270f, Runner.eulerAngles.y);
        Assert.True(Drawn("myGUI_ArrowLeft"));
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Assert.Equal(90f, Runner.eulerAngles.y);
        // Turns leave z on a multiple of 3, a cell boundary.
        Assert.Equal(0f, Runner.position.z % 3);
    }

    [Fact]
    public void SwipesTurnTheRunnerOnAndroid()
    {
        Application.platform = RuntimePlatform.Android;
        Engine.Load("MainGame");
        Wait(2);
        Engine.Touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(300, 600) } };
        Engine.Frame();
        // A 100-pixel move to the right is read as a right swipe.
        Engine.Touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(400, 600) } };
        Engine.Frame();
        Assert.Equal(90f, Runner.eulerAngles.y);
    }

    [Fact]
    public void SpeedButtonsChangeTheSpeedBar()
    {
        Engine.Load("MainGame");
        Engine.Frame();
        Click("myGUI_Inc");
        Engine.Frame();
        // One Inc raises the bar from 2 to 3, and two Decs lower it to 1.
        Assert.True(Drawn("myGUI_SpeedBar3"));
        Click("myGUI_Dec");
        Click("myGUI_Dec");
        Engine.Frame();
        Assert.True(Drawn("myGUI_SpeedBar1"));
    }

    [Fact]
    public void HomeAndEscapeGoBackToTheLevelScene()
    {
        Engine.Load("MainGame");
        Engine.Frame();
        // Both Home and Escape lead back to the level list.
        Click("myGUI_Home");
        Wait(0.1f);
        Assert.True(Drawn("Level 1"));
        Engine.Load("MainGame");
        Press(KeyCode.Escape);
        Wait(0.1f);
        Assert.True(Drawn("Level 1"));
    }
}
