/*
 * Each test drives the example through the same Host.Command lines a person types, then checks the
 * scene by object names, positions, sprites, Animator values and heart counts. A test starts with
 * Host.Boot, which queues the menu and runs a frame; Level then clicks StartGame and lets 30 idle
 * frames (0.6 s) pass before its own lines. Every frame lasts 0.02 s, so counts convert to time:
 * "D 125" is two and a half seconds. Until polls single idle frames for effects whose exact frame
 * is not fixed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md through the example's scenes; in one class, as the engine is static.
public class JobTests
{
    /// <summary>
    /// Command's result is dropped, so a line after a quit still runs.
    /// </summary>
    static void Play(params string[] lines) => Array.ForEach(lines, line => Host.Command(line));
    static GameObject[] All(string name) => Host.All().Where(g => g.name == name).ToArray();
    static GameObject Find(string name) => All(name).FirstOrDefault();
    static Vector3 At(string name) => Find(name).transform.position;
    static SpriteRenderer Look(string name) => Find(name).GetComponent<SpriteRenderer>();
    static AnimationStatus Status => (AnimationStatus)Find("Player").GetComponent<Animator>().GetInteger("Status");
    /// <summary>
    /// Counts the Image components under LivesPanel that sit on active objects.
    /// </summary>
    static int Hearts => Find("LivesPanel").GetComponentsInChildren<Image>().Length;

    static void Near(double x, double y, Vector3 v)
    {
        // The third argument rounds both values to two decimals before comparing them.
        Assert.Equal(x, v.x, 2);
        Assert.Equal(y, v.y, 2);
    }

    // the level, with time for a first shot
    static void Level(params string[] lines)
    {
        Host.Boot();
        Play("StartGame", "- 30");
        Play(lines);
    }

    static void Until(Func<bool> done)
    {
        // Gives up after 300 idle frames, six seconds, and then fails on the assertion.
        for (int i = 0; i < 300 && !done(); i++)
            Play("-");
        Assert.True(done());
    }

    [Fact]
    public void MenuShowsOnePanelAtATime()
    {
        Host.Boot();
        foreach (var (button, panel) in new[] { ("-", "MenuPanel"), ("SelectLevel", "LevelPanel"), ("BackToMenu", "MenuPanel"), ("SelectOptions", "OptionsPanel") })
        {
            Play(button);
            // Host.All lists only active objects, so this checks that exactly one panel is active
            // under Menu.
            Assert.Equal(new[] { "Menu", panel }, Host.All().Select(g => g.name));
        }
    }

    [Fact]
    public void StartGameAndLoadLevel1LoadTheLevel()
    {
        Host.Boot();
        Play("StartGame");
        Assert.NotNull(Find("Player"));
        Host.Boot();
        Play("SelectLevel", "LoadLevel1");
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Host.Boot();
        Assert.False(Host.Command("QuitTheGame"));
    }

    [Fact]
    public void RunsBothWaysButNotWhileSitting()
    {
        // Ten frames of A move the player from 0 to -1, an average of 5 units per second: 10 ×
        // 0.02 s × 5 = 1. Twenty frames of D then bring it to 1.
        Level("A 10");
        Near(-1, 1, At("Player"));
        Assert.True(Look("Body").flipX && Look("Gun").flipX);
        Play("D 20");
        Near(1, 1, At("Player"));
        Assert.False(Look("Body").flipX || Look("Gun").flipX);
        Play("SA 10");
        // Ten frames holding S together with A move the player only 0.1.
        Near(0.9, 1, At("Player"));
    }

    [Fact]
    public void JumpsFromTheGroundOnly()
    {
        Level("W", "- 10");
        Assert.True(At("Player").y > 1.5);
        Play("W", "- 40");
        Near(0, 1, At("Player"));
        Assert.Equal(0, Find("Player").GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void AnimatorStatusAndFireSlotFollowThePlayer()
    {
        Level("D 5");
        Assert.Equal(AnimationStatus.Walk, Status);
        Play("W");
        Assert.Equal(AnimationStatus.Jump, Status);
        Play("- 50", "F");
        Assert.Equal(AnimationStatus.Fire, Status);
        Play("-");
        Assert.Equal(AnimationStatus.Idl, Status);
        Play("S 2");
        Assert.Equal(AnimationStatus.Sit, Status);
        Near(1.14, -0.28, Find("FireSlot").transform.localPosition);
        Play("A 2", "S");
        Near(-1.14, -0.28, Find("FireSlot").transform.localPosition);
    }

    [Fact]
    public void ShotsFlyToTheFacingSideAndGo()
    {
        // Each Command releases the keys, so the two F lines are two separate presses, yet only
        // one bullet exists after them.
        Level("A", "F", "F");
        var x = At("Player").x;
        Assert.Single(All("Bullet(Clone)"));
        Near(x - 1.3, 1.37, At("Bullet(Clone)"));
        Play("- 90");
        Assert.Null(Find("Bullet(Clone)"));
        // keeping pace with the player, it stays in view
        Play("AF 100");
        Assert.NotNull(Find("Bullet(Clone)"));
        Play("A 60", "SF");
        Near(At("Player").x - 1.4, 0.67, At("Bullet(Clone)"));
    }

    [Fact]
    public void EachHitTakesAHeartAndTheLastKills()
    {
        // The first shot opens the door, as ShotOnTheSwitchOpensTheDoor checks, so the later walk
        // right is not blocked.
        Level("F", "- 20");
        Assert.Equal(3, Hearts);
        Play("D 125");
        Until(() => Hearts == 0);
        Assert.Equal(AnimationStatus.Die, Status);
        // After the last heart the player stays for 25 frames and is gone within 10 more.
        Play("- 25");
        Assert.NotNull(Find("Player"));
        Play("- 10");
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void LevelRestartsAfterDeathAndByItsButtons()
    {
        Level("F", "- 20", "D 90");
        Until(() => Find("Player") == null);
        Play("- 20");
        Near(0, 1, At("Player"));
        Play("D 10", "ReloadScene");
        Near(0, 1, At("Player"));
        Play("BackToMainMenu");
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void EnemyWakesInSightOrInItsZoneAndSleepsOutOfIt()
    {
        Level("F", "- 20");
        var enemy = Find("Enemy").GetComponent<EnemyController>();
        Assert.False(enemy.enabled);
        Play("D 125");
        Assert.True(enemy.enabled);
        Play("D 15", "A 15", "- 80");
        Assert.False(enemy.enabled);
        Assert.Empty(All("Bullet(Clone)"));
        Play("D 10");
        Assert.True(enemy.enabled);
    }

    [Fact]
    public void AwakeEnemyFiresEachSecondAndAHalfForAHeart()
    {
        Level("F", "- 20", "D 125");
        var shot = At("Bullet(Clone)");
        Assert.True(shot.x < 19.5);
        Assert.Equal(1.45, shot.y, 2);
        // Once a heart is lost, 70 more frames (1.4 s) bring no hit and 80 frames (1.6 s) bring
        // the next one, bracketing a firing period of 1.5 s.
        Until(() => Hearts == 2);
        Play("- 70");
        Assert.Equal(2, Hearts);
        Play("- 10");
        Assert.Equal(1, Hearts);
    }

    [Fact]
    public void ShotEnemyLosesItsZoneAtOnceAndGoesLater()
    {
        Level("F", "- 20", "D 125", "F");
        Until(() => Find("FireZone") == null);
        Play("- 30");
        Assert.NotNull(Find("Enemy"));
        Play("- 5");
        Assert.Null(Find("Enemy"));
    }

    [Fact]
    public void SpawnZonePutsSittingEnemiesThatFireLower()
    {
        Level("F", "- 20", "D 125", "F");
        Until(() => Find("Enemy") == null);
        Play("D 125");
        var spawned = All("EnemySit(Clone)");
        Assert.Equal(new[] { 31f, 33f }, spawned.Select(e => e.transform.position.x));
        Play("- 2");
        // 1.17 is 0.28 below the 1.45 of the standing enemy's shot.
        Assert.Contains(All("Bullet(Clone)"), b => Math.Abs(b.transform.position.y - 1.17) < 0.01);
    }

    [Fact]
    public void ShotOnTheSwitchOpensTheDoor()
    {
        Level("F", "- 20");
        Assert.Equal(Color.green, Look("DoorSwitch").color);
        Assert.False(Find("DoorSwitch").GetComponent<Collider2D>().enabled);
        Assert.Equal("open", Look("Door").sprite.name);
        Near(4.5, 1.5, At("Door"));
        Play("D 60");
        Assert.True(At("Player").x > 5);
        // Level() rebuilds the scene, so the switch has not been hit yet when its open sprite is
        // cleared.
        Level();
        Find("DoorSwitch").GetComponent<UseDoor>().openDoorSprite = null;
        Play("F", "- 20");
        Assert.Null(Look("Door").sprite);
    }

    [Fact]
    public void BlasterDropsABulletThatCostsFiveHearts()
    {
        Level("F", "- 20", "D 90");
        Assert.Equal(9.5, At("BlasterBullet(Clone)").x, 2);
        Until(() => Hearts == 0);
        Assert.Null(Find("BlasterBullet(Clone)"));
    }

    [Fact]
    public void ShotOnTheBlasterSwitchDestroysTheBlaster()
    {
        Level("F", "- 20", "D 45", "F");
        Until(() => Find("BlasterZone") == null);
        Assert.Equal(Color.green, Look("BlasterSwitch").color);
        // Equal with true compares against the boxed bool that SetBool stored.
        Assert.Equal(true, Find("Blaster").GetComponent<Animator>().parameters["Destroy"]);
        Play("- 20");
        Assert.NotNull(Find("Blaster"));
        Play("- 10");
        Assert.Null(Find("Blaster"));
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Level("D 20");
        Near(2, 2, At("Main Camera"));
        // The camera was made at z 0, so the -9 comes from CameraMove.
        Assert.Equal(-9, At("Main Camera").z);
    }
}
