/*
 * Each test starts a fresh example host in "Level 1" through Play.In, feeds it commands, then
 * checks the state text that Do returns and the live objects that Find and All reach. Most tests
 * first wait 5.1 seconds, because the spawner test shows that the first enemy exists only after
 * about 5 seconds. Health figures can be traced across the tests. A clone starts at 3 health, the
 * companion at 50 and the player at 100.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;

// "Level 1" from the enemies' side: spawning, chasing, hits, deaths, drops and the menus that end a level.
public class EnemyTests
{
    [Fact]
    public void BulletHittingAnEnemyDamagesItAndOneHittingTheCompanionIsGone()
    {
        // The wait lets the first enemy spawn, and "key Mouse0" fires the one bullet that the
        // touch command then uses.
        var host = In("Level 1", "wait 5.1", "key Mouse0");
        // The enemy entry reads 2, one below the 3 that an untouched clone holds in the spawner
        // test.
        Assert.Contains("bullets | enemies [2 ", host.Do("touch Bullet Enemy"));
        host.Do("key Mouse0");
        var state = host.Do("touch Bullet Companion");
        // "bullets |" with nothing after it means the bullet is gone. The companion still reads
        // 50, the amount that kills it in the companion test, so the bullet did no damage.
        Assert.Contains("bullets |", state);
        Assert.Contains("companion 50", state);
    }

    [Fact]
    public void SpawnerClonesTheEnemyEveryIntervalEachWithItsOwnParts()
    {
        var host = In("Level 1", "wait 5.1");
        var first = Assert.Single(All<EnemyController>());
        // The first clone appears at (10, 0, 10) and chases the player that GameManager holds.
        Near(new Vector3(10, 0, 10), first.transform.position);
        Assert.Same(Find<GameManager>().Player, first.target);
        // Five more seconds give exactly a second clone, so the spawn interval is 5 seconds.
        host.Do("wait 5");
        var enemies = All<EnemyController>();
        Assert.Equal(2, enemies.Length);
        foreach (var enemy in enemies)
        {
            // Each clone's references must point into that clone itself, not into the spawner's
            // template or the other clone.
            Assert.Same(enemy, enemy.enemyHealthManager.enemyController);
            Assert.Same(enemy.gameObject, enemy.enemyHealthManager.gameObject);
            Assert.Same(enemy.GetComponent<Animator>(), enemy.animator);
            Assert.Same(enemy.transform, enemy.hitZone.transform.parent);
        }
        first.enemyHealthManager.damageEnemy(1);
        // Damaging the first clone by 1 leaves the second at 3, and the template's takeDamage flag
        // stays false, so the clones share no state.
        Assert.Equal(3, enemies[1].enemyHealthManager.currentHealth);
        Assert.False(Find<EnemySpawnController>().enemy.takeDamage);
    }

    [Fact]
    public void EnemyChasesItsTargetFlinchesForASecondWhenHitThenChasesAgain()
    {
        // Moving the player along x for 0.2 seconds shifts it off its start, so matching the
        // agent's destination shows that the chase follows the player.
        var host = In("Level 1", "wait 5.1", "move 1 0", "wait 0.2", "move 0 0");
        var enemy = Find<EnemyController>();
        var agent = enemy.GetComponent<NavMeshAgent>();
        Assert.Equal(Find<PlayerController>().transform.position, agent.destination);
        host.Do("key Mouse0");
        var state = host.Do("touch Bullet Enemy");
        Assert.Contains("stopped TakeDamage]", state);
        Assert.False(enemy.hitZone.activeSelf);
        // The flinch lasts between 0.9 and 1.1 seconds. After it ends, the agent moves again,
        // TakeDamage is off and the hit zone is back.
        host.Do("wait 0.9");
        Assert.True(agent.isStopped);
        host.Do("wait 0.2");
        Assert.False(agent.isStopped);
        Assert.False(enemy.animator.GetBool("TakeDamage"));
        Assert.True(enemy.hitZone.activeSelf);
        // A second hit, 0.6 seconds after the flinch ended, stops the agent again for at least 0.5
        // seconds.
        host.Do("wait 0.4");
        host.Do("key Mouse0");
        host.Do("touch Bullet Enemy");
        host.Do("wait 0.5");
        Assert.True(agent.isStopped);
    }

    [Fact]
    public void EnemyAtZeroHealthDiesIsRemovedThreeSecondsLaterAndDropsItsRoll()
    {
        var host = In("Level 1", "wait 5.1", "key Mouse0");
        var enemy = Find<EnemyHealthManager>();
        // Health 1 makes the single bullet lethal, and an ammo chance of 100 makes the roll
        // certain to give ammo.
        enemy.currentHealth = 1;
        enemy.ammoDropChance = 100;
        Assert.Contains("stopped Died]", host.Do("touch Bullet Enemy"));
        Assert.False(enemy.GetComponent<Collider>().enabled);
        // The body goes between 2.9 and 3.1 seconds after death.
        host.Do("wait 2.9");
        Assert.True(enemy != null);
        var state = host.Do("wait 0.2");
        Assert.True(enemy == null);
        // The drop is placed at the enemy's (10, 10) ground point, at height 1.
        Assert.Contains("AmmoDrop(10,1,10)", state);
    }

    [Fact]
    public void DropRollGivesAmmoBelowAmmoChanceAMedkitBelowMedChanceElseNothing()
    {
        In("Level 1", "wait 5.1");
        var enemy = Find<EnemyHealthManager>();
        // The rolls are ammo chance 100, then 0 with medkit chance 100, then 0 and 0. They should
        // add one ammo drop, one medkit drop and nothing, in that order.
        foreach (var (ammo, medkit) in new[] { (100, 100), (0, 100), (0, 0) })
        {
            (enemy.ammoDropChance, enemy.medDropChance) = (ammo, medkit);
            enemy.DeathSequence();
        }
        var pickups = GameObject.FindGameObjectsWithTag("Ammo").Concat(GameObject.FindGameObjectsWithTag("Medkit"));
        // The names Ammo and Medkit belong to pickups already tagged in the level. The third roll
        // must add nothing, or the list would hold a fifth name.
        Assert.Equal(new[] { "Ammo", "AmmoDrop", "Medkit", "MedkitDrop" }, pickups.Select(p => p.name));
    }

    [Fact]
    public void DroppedPickupTurnsAtItsRateAndExpiresAfterTimeAlive()
    {
        var host = In("Level 1", "wait 5.1");
        var enemy = Find<EnemyHealthManager>();
        enemy.ammoDropChance = 100;
        enemy.DeathSequence();
        var drop = Find<Rotator>().transform;
        host.Do("wait 1");
        // After one second the drop's forward has turned from +z to +x.
        Near(Vector3.right, drop.forward);
        // The drop lives between 9.9 and 10.1 seconds.
        host.Do("wait 8.9");
        Assert.True(drop != null);
        host.Do("wait 0.2");
        Assert.True(drop == null);
    }

    [Fact]
    public void HitZoneDamagesThePlayerOrTheCompanion()
    {
        var host = In("Level 1", "wait 5.1");
        var state = host.Do("touch HitZone Player");
        // One hit zone touch takes 10 from the player (100 to 90) and plays ZombieAttack. The
        // health bar's fill green follows it, at 90/100 = 0.9.
        Assert.Contains("health 90", state);
        Assert.Contains("ZombieAttack", state);
        Assert.Equal(0.9f, Find<PlayerHealthManager>().healthBar.fill.color.g, 3);
        // The companion drops from 50 to 40, so the hit zone deals the same 10 to it.
        Assert.Contains("companion 40", host.Do("touch HitZone Companion"));
    }

    [Fact]
    public void PlayerAtZeroHealthCallsGameOverOnceTurnsOffAndTheDeathScreenBegins()
    {
        // The 0.02-second wait runs one frame so the level is set up. The death screen shows on
        // the frame after the player or companion dies.
        var host = In("Level 1", "wait 0.02");
        var transition = Find<GameManager>().deathLoader.transition;
        Find<PlayerHealthManager>().damagePlayer(100);
        var state = host.Do("wait 0.02");
        Assert.Contains("player off", state);
        Assert.Contains("death on Begin", state);
        // Clearing Begin and waiting 0.1 seconds checks that game over is not raised again on
        // later frames.
        transition.SetBool("Begin", false);
        host.Do("wait 0.1");
        Assert.False(transition.GetBool("Begin"));
    }

    [Fact]
    public void CompanionAtZeroHealthIsDeadAndTheGameIsOver()
    {
        var host = In("Level 1", "wait 0.02");
        Find<CompanionHealthManager>().damageCompanion(50);
        var state = host.Do("wait 0.02");
        Assert.Contains("companion 0 dead", state);
        Assert.Contains("death on Begin", state);
        var transition = Find<GameManager>().deathLoader.transition;
        transition.SetBool("Begin", false);
        host.Do("wait 0.1");
        Assert.False(transition.GetBool("Begin"));
    }

    [Fact]
    public void RestartFromThePauseMenuStopsTheLevelAndReloadsIt()
    {
        var host = In("Level 1", "wait 5.1", "key Escape");
        var enemy = Find<EnemyController>();
        // Restart puts time back to 1, turns the spawner off and kills the enemy that is present.
        var state = host.Do("click Restart");
        Assert.Contains("timeScale=1", state);
        Assert.Contains("spawner off", state);
        Assert.Contains("stopped Died]", state);
        host.Do("wait 1");
        Assert.Equal("Level 1", Scene);
        Assert.True(enemy == null);
        // One frame into the reloaded scene the enemy list is empty, since the new spawner has not
        // yet reached its first spawn.
        Assert.Contains("enemies |", host.Do("wait 0.02"));
    }

    [Fact]
    public void KeyMEndsTheGameAndMainMenuFromTheDeathScreenLoadsSceneZero()
    {
        var host = In("Level 1", "wait 0.02");
        // M raises the death screen without any death, and Main Menu then loads the first entry of
        // Host.SceneNames.
        Assert.Contains("death on Begin", host.Do("key M"));
        Assert.Contains("timeScale=1", host.Do("click MainMenu"));
        host.Do("wait 1");
        Assert.Equal("Main Menu", Scene);
    }
}
