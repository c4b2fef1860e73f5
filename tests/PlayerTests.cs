/*
 * These tests drive the player in "Level 1" through commands and read back positions, animator
 * values, gun counts and the state text. The distances fit a move speed of 5, with every command
 * also running one 0.02-second frame. For example, "move 1 0" then "wait 1" gives 5 × 1.02 = 5.1.
 * The pistol starts at 12 in the magazine and 36 carried, and the rifle at 30 and 90.
 */
using UnityEngine;
using Xunit;
using static Play;

// "Level 1" from the player's side: moving, aiming, the camera, the guns, pickups and pause.
public class PlayerTests
{
    [Fact]
    public void PlayerMovesAtMoveSpeedDiagonalsNormalisedAndTurnsToTheAimPoint()
    {
        var host = In("Level 1", "aim 0 1000", "move 1 0", "wait 1");
        var player = Find<PlayerController>();
        var start = player.transform.position;
        Assert.Equal(5.1f, start.x, 3);
        // Aiming at screen point (0, 1000) turns the player toward +z, so forward has no x part. A
        // sideways move then shows as VelocityX 1 and VelocityZ 0.
        Assert.Equal(0f, player.transform.forward.x, 0.01f);
        Assert.Equal(1f, player.animator.GetFloat("VelocityX"), 2);
        Assert.Equal(0f, player.animator.GetFloat("VelocityZ"), 2);
        host.Do("move 1 1");
        // One diagonal frame moves the player 0.1 (5 × 0.02) rather than about 0.141, so the input
        // is normalised.
        Assert.Equal(0.1f, (player.transform.position - start).magnitude, 3);
        host.Do("aim -1000 0");
        Assert.Equal(-1f, player.transform.forward.x, 2);
    }

    [Fact]
    public void CameraEasesToThePlayerAtItsDistanceAndKeepsItsHeight()
    {
        var host = In("Level 1", "move 0 1", "wait 1", "move 0 0");
        var camera = Find<CameraControll>().transform;
        // Partway through the move, the camera sits between its start at -8 and the final -2.9, so
        // it eases rather than snapping.
        Assert.InRange(camera.position.z, -7.9f, -3f);
        host.Do("wait 3");
        // At rest the camera holds height 15 and stays 8 behind the player's z of 5.1.
        Near(new Vector3(0, 15, 5.1f - 8), camera.position);
    }

    [Fact]
    public void HoldingFireShootsAtOnceThenEveryFireRateWhileTheMagazineLasts()
    {
        var host = In("Level 1", "wait 0.02");
        var pistol = Find<GameManager>().Pistol;
        var state = host.Do("press Mouse0");
        // Pressing fires at once: the magazine goes from 12 to 11 and both pistol sounds play. The
        // bullet flies at speed 20.
        Assert.Contains("mag 11", state);
        Assert.Contains("sounds PistolSound PistolShot", state);
        Assert.Equal(20f, Assert.Single(All<BulletController>()).speed);
        host.Do("wait 0.5");
        Assert.Equal(10, pistol.magAmmoLeft);
        host.Do("release Mouse0");
        host.Do("wait 1");
        // Holding for 0.5 seconds gives one more shot, down to 10. After release, a further second
        // fires nothing.
        Assert.Equal(10, pistol.magAmmoLeft);
        host.Do("press Mouse0");
        // Holding for 4 seconds empties the magazine.
        Assert.Contains("mag 0", host.Do("wait 4"));
    }

    [Fact]
    public void BulletFliesForwardAndIsGoneThreeSecondsAfterItSpawnsOrAtOnceOnAnObstacle()
    {
        var host = In("Level 1", "key Mouse0");
        var bullet = Find<BulletController>().transform;
        var start = bullet.position;
        host.Do("wait 1");
        // After one second the bullet is 20 further along z.
        Near(start + new Vector3(0, 0, 20), bullet.position);
        host.Do("wait 1.9");
        Assert.True(bullet != null);
        host.Do("wait 0.1");
        // The bullet goes between 2.9 and 3.0 seconds of waiting.
        Assert.True(bullet == null);
        host.Do("key Mouse0");
        Assert.Contains("bullets |", host.Do("touch Bullet Wall"));
    }

    [Fact]
    public void ReloadTakesWhatTheMagazineNeedsOrAllThatIsCarriedAndNothingWhenFull()
    {
        Assert.DoesNotContain("Reload", In("Level 1", "wait 0.02").Do("key R"));
        var host = In("Level 1", "press Mouse0", "wait 0.3", "release Mouse0");
        // Holding for 0.3 seconds fires two shots (12 to 10). Reload moves those 2 from 36
        // carried, giving 12 and 34.
        Assert.Contains("mag 12 carried 34 Pistol", host.Do("key R"));
        host.Do("key Alpha2");
        host.Do("key Mouse0");
        host.Do("key Mouse0");
        var rifle = Find<GameManager>().Rifle;
        rifle.maxAmmoLeft = 1;
        var state = host.Do("key R");
        // Two rifle shots leave 28, but with only 1 carried the reload gives 29 and 0.
        Assert.Contains("mag 29 carried 0 Rifle", state);
        Assert.Contains("Reload", state);
    }

    [Fact]
    public void NumberKeysSwitchTheGunItsCountsIconsAndHoldAnimation()
    {
        var host = In("Level 1", "wait 0.02");
        var gameManager = Find<GameManager>();
        var state = host.Do("key Alpha2");
        // The icon names swap between selected and plain forms, and the hold animation changes one
        // frame later.
        Assert.Contains("mag 30 carried 90 Rifle icons RealPistol/ARSelected", state);
        Assert.True(gameManager.Rifle.gameObject.activeSelf);
        Assert.False(gameManager.Pistol.gameObject.activeSelf);
        Assert.Contains("hold RifleHold", host.Do("wait 0.02"));
        Assert.Contains("mag 12 carried 36 Pistol icons PistolSelected/AR", host.Do("key Alpha1"));
        Assert.Contains("hold PistolHold", host.Do("wait 0.02"));
        Assert.False(gameManager.Rifle.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutTheRifleTheNumberKeysChangeNothing()
    {
        var host = In("Level 1", "wait 0.02");
        Find<WeaponController>().hasRifle = false;
        // With hasRifle off, Alpha2 leaves the pistol and its counts as they were.
        Assert.Contains("mag 12 carried 36 Pistol icons PistolSelected/AR", host.Do("key Alpha2"));
        Assert.False(Find<GameManager>().Rifle.gameObject.activeSelf);
    }

    [Fact]
    public void AmmoRefillsBothGunsCarriedAmmoAndTheCounterShowsTheActiveGun()
    {
        var host = In("Level 1", "key Alpha2", "key Mouse0", "key R");
        var gameManager = Find<GameManager>();
        gameManager.Pistol.maxAmmoLeft = 5;
        var state = host.Do("touch Player Ammo");
        // Before the touch, the rifle holds 30 and 89 after one shot and a reload, and the pistol
        // holds 5 carried. The pickup restores both to their full carried counts of 90 and 36 and
        // is used up.
        Assert.Contains("mag 30 carried 90", state);
        Assert.DoesNotContain(" Ammo(", state);
        Assert.Equal(36, gameManager.Pistol.maxAmmoLeft);
    }

    [Fact]
    public void MedkitHealsAHurtPlayerAndStaysAtFullHealth()
    {
        var host = In("Level 1", "wait 0.02");
        // At full health the medkit stays.
        Assert.Contains(" Medkit(", host.Do("touch Player Medkit"));
        Find<PlayerHealthManager>().damagePlayer(30);
        var state = host.Do("touch Player Medkit");
        // At 70 health the medkit brings the player back to 100 and is used up.
        Assert.Contains("health 100", state);
        Assert.DoesNotContain(" Medkit(", state);
    }

    [Fact]
    public void FinishStopsTheAnimatorFreezesInputAndLoadsTheNextScene()
    {
        var host = In("Level 1", "move 0 1", "wait 0.5");
        var player = Find<PlayerController>();
        host.Do("touch Player Finish");
        Assert.Equal(0f, player.animator.GetFloat("VelocityZ"));
        var position = player.transform.position;
        host.Do("wait 0.5");
        // After Finish the animator speed is 0 and the player no longer moves. The next scene
        // loads between 0.5 and 1.1 seconds later.
        Assert.Equal(position, player.transform.position);
        host.Do("wait 0.6");
        Assert.Equal("Dialogue", Scene);
        host = In("Level 1", "press Mouse0", "touch Player Finish", "release Mouse0");
        // A shot fired before Finish still counts (11), but holding the trigger for 0.5 seconds
        // afterwards fires no second shot.
        Assert.Contains("mag 11", host.Do("wait 0.5"));
    }

    [Fact]
    public void EscapePausesGameplayAndEscapeOrResumeGoesBack()
    {
        var host = In("Level 1", "wait 0.02");
        var state = host.Do("key Escape");
        Assert.Contains("timeScale=0", state);
        Assert.Contains("pause on", state);
        host.Do("move 1 0");
        state = host.Do("key Mouse0");
        // While paused, the move and fire commands change nothing.
        Assert.Contains("at (0,0,0)", state);
        Assert.Contains("mag 12", state);
        Assert.Contains("timeScale=1", host.Do("key Escape"));
        host.Do("key Escape");
        state = host.Do("click Resume");
        Assert.Contains("timeScale=1", state);
        Assert.Contains("pause off", state);
        host = In("Level 1", "press Mouse0", "key Escape", "release Mouse0", "key Escape");
        // A trigger release made while paused still stops the fire after resuming, so the magazine
        // stays at 11.
        Assert.Contains("mag 11", host.Do("wait 1"));
    }
}
