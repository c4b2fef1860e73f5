/*
 * Drives the game's scenes through the Play host: each test opens a scene with In, sends scripted
 * commands (click, key, touch, wait) through Do, and checks the returned state text, the current
 * Scene or objects found with Find and All. Several tests check timing by splitting waits around a
 * threshold.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// The menu, the loads between scenes, the fade, the music, the dialogue and the countdown.
public class SceneTests
{
    [Fact]
    public void StartGamePlaysTheRattleAndLoadsLevelOneAfterTheTransition()
    {
        var host = In("Main Menu");
        var state = host.Do("click StartGame");
        Assert.Contains("transition Start", state);
        Assert.Contains("sounds Rattle", state);
        // The load lands between 0.9 and 1.1 seconds after the click, so a wait that crosses that
        // window shows the switch.
        host.Do("wait 0.9");
        Assert.Equal("Main Menu", Scene);
        host.Do("wait 0.2");
        Assert.Equal("Level 1", Scene);
    }

    [Fact]
    public void OptionsLogsAndQuitLogsAndEndsTheRun()
    {
        var output = Console.Out;
        var log = new StringWriter();
        // Only the scripted commands' output is captured, and the console is restored before any
        // assertion runs.
        Console.SetOut(log);
        var host = In("Main Menu", "click Options", "click Quit", "wait 1");
        Console.SetOut(output);
        Assert.Equal("Options menu opened\nI'm quitting\n", log.ToString());
        Assert.True(host.Ended);
        // A second was asked for but Time.time stays at 0.02, so the run stops as soon as Quit
        // ends it.
        Assert.Equal(0.02f, Time.time, 3);
    }

    [Fact]
    public void FadeStartsOpaqueAndClearsAfterFadeTimeEvenWhilePaused()
    {
        var host = In("Level 1");
        var black = Find<FadeIn>().black.canvasRenderer;
        host.Do("wait 0.02");
        // After 0.02 s the test expects the black overlay to be 0.98 opaque.
        Assert.Equal(0.98f, black.GetAlpha(), 3);
        Assert.Contains("timeScale=0", host.Do("key Escape"));
        // The pause sets timeScale to 0, yet this wait still clears the fade, so the fade must not
        // depend on scaled time.
        host.Do("wait 1");
        Assert.Equal(0f, black.GetAlpha());
        Find<FadeIn>().FadingIn();
        host.Do("wait 1");
        Assert.Equal(1f, black.GetAlpha(), 3);
    }

    [Fact]
    public void OneMusicObjectLivesThroughALoadAndTheNewCopyDestroysItself()
    {
        var host = In("Main Menu", "wait 0.1");
        var music = BGSoundScript.Instance;
        host.Do("click StartGame");
        host.Do("wait 1.1");
        Assert.Equal("Level 1", Scene);
        // Assert.Single fails on a duplicate and returns the survivor, which must be the menu's
        // original instance.
        Assert.Same(music, Assert.Single(All<BGSoundScript>()));
    }

    [Fact]
    public void LevelStartTurnsTheSpawnerOn()
    {
        var host = In("Level 1");
        var gameManager = Find<GameManager>();
        Assert.False(gameManager.Spawner.activeSelf);
        host.Do("wait 0.02");
        Assert.True(gameManager.Spawner.activeSelf);
    }

    [Fact]
    public void DialogueTypesEachLineAndGoesOnAtSpaceOrClickThenLoadsTheNextLevel()
    {
        var host = In("Dialogue");
        var state = host.Do("wait 2");
        Assert.Contains("companion Scene3", state);
        Assert.Contains("dialogue \"\" box on", state);
        // Half a second in, the line is only partly typed.
        Assert.Contains("dialogue \"We made", host.Do("wait 0.5"));
        host.Do("key Space");
        Assert.Contains("dialogue \"We made it.\"", host.Do("wait 1"));
        host.Do("key Space");
        Assert.Contains("dialogue \"Stay close to me.\"", host.Do("wait 1"));
        // Clicking on the last line clears the text and hides the box before the next level loads.
        Assert.Contains("dialogue \"\" box off", host.Do("key Mouse0"));
        host.Do("wait 1.1");
        Assert.Equal("Level 2", Scene);
    }

    [Fact]
    public void CountdownShowsTheRoundedTimeLeftThenDoubleZeroAndTheLastSceneWrapsToTheMenu()
    {
        var host = In("Level 2");
        Assert.Contains("timer 3", host.Do("wait 0.02"));
        // At 2.92 s, 0.08 s is left, which rounds to 0. The display switches to 00 only once time
        // has run out.
        Assert.Contains("timer 0 |", host.Do("wait 2.9"));
        Assert.Contains("timer 00", host.Do("wait 0.2"));
        host.Do("wait 1.1");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void ARunGoesThroughTheWholeBuildAndBackToTheMenuWithOneMusicObject()
    {
        var host = In("Main Menu", "wait 0.1");
        var music = BGSoundScript.Instance;
        foreach (var (commands, scene) in new[]
        {
            ("click StartGame, wait 1.1", "Level 1"),
            ("touch Player Finish, wait 1.1", "Dialogue"),
            ("wait 3, key Space, wait 2, key Space, wait 1.1", "Level 2"),
            ("wait 4.2", "Main Menu"),
        })
        {
            // Each stage's commands run in order, split on ", ".
            Array.ForEach(commands.Split(", "), command => host.Do(command));
            Assert.Equal(scene, Scene);
            Assert.Same(music, Assert.Single(All<BGSoundScript>()));
        }
    }
}
