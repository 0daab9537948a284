/*
 * Plays the loaded level through the test Engine, one Engine.Frame call per simulated frame, and
 * checks menus, movement, patrols, sight, shooting, health, takedowns, the door and the boss. The
 * constructor sends console output into a StringWriter, clears the static Input axes and keys,
 * loads the level, runs one frame, and then caches the guard's and player's components. Run, Begin
 * and Put advance time, press start and move objects. BeSeen and TakeDown stage the two guard
 * encounters that several tests share. xUnit builds a fresh instance for every test, so this setup
 * runs before each one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Each test plays the level that the example builds, frame by frame, as the example does.
public class LevelTests
{
    /// <summary>
    /// Collects everything written to Console so Shown can count logged messages.
    /// </summary>
    readonly StringWriter screen = new();
    readonly Animator guardAnim, playerAnim;
    readonly EnemyMovement patrol;
    static GameManager Gm => Level.gm;

    public LevelTests()
    {
        // Redirected before Level.Load so that output from loading and from every later frame is
        // captured.
        Console.SetOut(screen);
        // Input holds static state, so clearing it keeps an axis or key set by an earlier test
        // from leaking into this one.
        Input.axes.Clear();
        Input.keys.Clear();
        Level.Load();
        Engine.Frame();
        guardAnim = Level.guard.GetComponent<Animator>();
        playerAnim = Level.player.GetComponent<Animator>();
        patrol = Level.guard.GetComponent<EnemyMovement>();
    }

    static void Run(float seconds)
    {
        // Rounds the duration to a whole number of frames. With a frame time of 1/60, for example,
        // Run(1.1f) runs 66 frames.
        for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++) Engine.Frame();
    }

    static void Begin()
    {
        // The extra frame lets the level react to the start press before a test asserts on it.
        Gm.StartButton();
        Engine.Frame();
    }

    static void Put(GameObject thing, float x, float y, float z) => Put(thing, new Vector3(x, y, z));

    /// <summary>
    /// Also moves any NavMeshAgent's simulated position, so the agent agrees with the new transform
    /// on the next frame. The check relies on Unity's bool conversion, which is false when the
    /// component is missing.
    /// </summary>
    static void Put(GameObject thing, Vector3 at)
    {
        thing.transform.position = at;
        var agent = thing.GetComponent<NavMeshAgent>();
        if (agent) agent.nextPosition = at;
    }

    /// <summary>
    /// Counts only lines that end with "] " plus the text, so the message must be the whole tail
    /// after a closing bracket.
    /// </summary>
    int Shown(string what) => screen.ToString().Split('\n').Count(line => line.EndsWith("] " + what));

    // The player steps into the sight box in front of the guard, once it has turned at its first waypoint.
    static void BeSeen()
    {
        // The guard is placed four units along its forward direction, inside the sight box.
        Run(1.1f);
        Put(Level.player, Level.guard.transform.position + Level.guard.transform.forward * 4);
        Engine.Frame();
    }

    // The player steps into the trigger behind the walking guard.
    static void TakeDown()
    {
        Engine.Frame();
        // The guard is placed 1.4 units opposite its forward direction.
        Put(Level.player, Level.guard.transform.position - Level.guard.transform.forward * 1.4f);
        Engine.Frame();
    }

    [Fact]
    public void StartMenuHoldsTimeUntilStart()
    {
        Assert.Equal(0, Time.timeScale);
        Assert.True(Gm.startMenu.activeSelf && Gm.gameMenu.isPlaying);
        Assert.All(new[] { Gm.healthSystem, Gm.controlsMenu, Gm.gameOverScreen, Gm.missionCompleteScreen }, o => Assert.False(o.activeSelf));
        Begin();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Gm.startMenu.activeSelf || Gm.gameMenu.isPlaying);
        Assert.True(Gm.healthSystem.activeSelf && Gm.gameMusic.isPlaying);
        Assert.All(Level.hearts, heart => Assert.Equal(Color.red, heart.color));
    }

    [Fact]
    public void ControlsSwapsTheMenusAndBackSwapsThemBack()
    {
        Gm.Controls();
        Assert.True(!Gm.startMenu.activeSelf && Gm.controlsMenu.activeSelf);
        Gm.Back();
        Assert.True(Gm.startMenu.activeSelf && !Gm.controlsMenu.activeSelf);
    }

    [Fact]
    public void PlayerWalksAsTheCameraFacesTurnsSmoothlyAndCrouches()
    {
        Begin();
        var player = Level.player.transform;
        Level.cam.transform.rotation = Quaternion.Euler(0, 90, 0);
        Input.axes["Vertical"] = 1;
        Engine.Frame();
        // After a single frame the player has only partly turned toward the camera's 90 degrees,
        // which shows the turn is smoothed rather than instant.
        Assert.InRange(player.eulerAngles.y, 1, 89);
        Run(0.5f);
        Assert.Equal(90, player.eulerAngles.y, 0);
        // Expects walking speed 12 times 31 frame times along +x, the camera's facing direction.
        Assert.Equal(12 * 31 * Engine.frameTime, player.position.x, 2);
        Assert.Equal(1, playerAnim.GetFloat("Vertical"));

        var walk = Level.player.GetComponent<ThirdPersonController>();
        Input.keys.Add(KeyCode.C);
        Engine.Frame();
        Assert.True(playerAnim.GetBool("isHiding"));
        // Holding C crouches the player and cuts speed from 12 to 3; releasing it restores 12.
        Assert.Equal(3, walk.speed);
        Input.keys.Clear();
        Engine.Frame();
        Assert.False(playerAnim.GetBool("isHiding"));
        Assert.Equal(12, walk.speed);
    }

    [Fact]
    public void JumpLaunchesOnlyWhenTheGroundCheckTouchesGround()
    {
        Begin();
        Put(Level.player, 0, 5, -5);
        // At height 5 the ground check misses, so the jump is ignored and the player falls.
        Input.buttonsDown.Add("Jump");
        Engine.Frame();
        Assert.True(Level.player.transform.position.y < 5);

        Put(Level.player, 0, 0, -5);
        Input.buttonsDown.Add("Jump");
        Engine.Frame();
        Assert.True(Level.player.transform.position.y > 0.1f);
    }

    [Fact]
    public void GuardWalksItsWaypointsInOrderAndStartsAgain()
    {
        Begin();
        var points = patrol.waypoints.Select(w => w.transform.position).ToList();
        var visits = new System.Collections.Generic.List<int>();
        // Stops after 1200 frames or four recorded visits. A waypoint is recorded only when it
        // differs from the last one, so lingering within 2.6 units counts once.
        for (int frame = 0; frame < 60 * 20 && visits.Count < 4; frame++)
        {
            Engine.Frame();
            int near = points.FindIndex(p => Vector3.Distance(p, Level.guard.transform.position) < 2.6f);
            if (near >= 0 && (visits.Count == 0 || visits[^1] != near)) visits.Add(near);
            if (frame == 30) Assert.True(guardAnim.GetBool("isMoving"));
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, visits);

        patrol.NextWaypoint(points[0]);
        Assert.Equal(points[0], patrol.NextWaypoint(Vector3.zero));
    }

    [Fact]
    public void WaypointsHideTheGuardWhileInsideOrOnABump()
    {
        Begin();
        var point = patrol.waypoints[1];
        var trigger = point.GetComponent<Collider>();
        // Places the guard 0.9 units short of waypoint 1, inside its trigger.
        Put(Level.guard, point.transform.position + new Vector3(0, 0, -0.9f));
        Engine.Frame();
        Assert.False(patrol.isVisible);
        Run(0.5f);
        Assert.True(patrol.isVisible && !trigger.enabled);
        // Two more seconds re-enable the trigger that was turned off once the guard became visible
        // again.
        Run(2);
        Assert.True(trigger.enabled);

        // With the trigger off by hand, only standing on the waypoint itself can hide the guard.
        trigger.enabled = false;
        Put(Level.guard, point.transform.position);
        Engine.Frame();
        Assert.False(patrol.isVisible);
        Run(1);
        Assert.True(patrol.isVisible);
    }

    [Fact]
    public void SpottedPlayerIsChasedAfterASecondUntilFiveSeconds()
    {
        Begin();
        BeSeen();
        var sightBox = Level.sight.GetComponent<Collider>();
        var attackZone = Level.sight.GetComponent<EnemyLineOfSight>().enemyAttack;
        Assert.True(guardAnim.GetBool("isAlert") && Gm.alertSFX.isPlaying && attackZone.activeSelf);
        Assert.False(sightBox.enabled || Level.sight.GetComponent<MeshRenderer>().enabled);

        // Moves the player well away from the guard. The chase begins after a second, with
        // animator speed 2, and closes 3 to 3.6 units over the next second.
        Put(Level.player, -20, 0, 10);
        Run(1);
        Assert.False(guardAnim.GetBool("isAlert"));
        Assert.Equal(2, guardAnim.speed);
        float gap = Vector3.Distance(Level.guard.transform.position, Level.player.transform.position);
        Run(1);
        Assert.InRange(gap - Vector3.Distance(Level.guard.transform.position, Level.player.transform.position), 3, 3.6f);
        // Five seconds after the chase began, the animator speed is back to 1.
        Run(3);
        Assert.Equal(1, guardAnim.speed);
        // Eight seconds later the sight box is on again and the attack zone is off.
        Run(8);
        Assert.True(sightBox.enabled && !attackZone.activeSelf);
    }

    [Fact]
    public void ArmedAttackZoneFiresEveryTwoSecondsUntilThePlayerLeaves()
    {
        Begin();
        BeSeen();
        // One more frame lets the armed attack zone notice the player standing in it.
        Engine.Frame();
        var spawner = Level.sight.GetComponent<EnemyLineOfSight>().enemyAttack.GetComponent<EnemyAttack>().bulletSpawn;
        Assert.True(guardAnim.GetBool("isShooting") && spawner.activeSelf);
        // 4.1 seconds covers two shots at two-second intervals. The extra 0.1 keeps the second
        // shot inside the window.
        Run(4.1f);
        Assert.Equal(2, Shown("bullet fire sound plays"));

        Put(Level.player, 20, 0, 10);
        Engine.Frame();
        Assert.False(guardAnim.GetBool("isShooting") || spawner.activeSelf);
    }

    [Fact]
    public void BulletFliesHitsThePlayerAndCostsAHeart()
    {
        Begin();
        var at = Level.player.transform.position + new Vector3(0, 1, 3);
        // The first bullet is pitched to fly toward the player along −z. The stray one is 10 units
        // aside, pitched the other way, and never hits.
        var bullet = UnityEngine.Object.Instantiate(Level.bullet, at, Quaternion.Euler(90, 0, 0));
        var stray = UnityEngine.Object.Instantiate(Level.bullet, at + new Vector3(10, 0, 0), Quaternion.Euler(-90, 0, 0));
        Engine.Frame();
        // After one frame the bullet has moved 10 units per second times one frame time.
        Assert.Equal(at.z - 10 * Engine.frameTime, bullet.transform.position.z, 3);
        Run(0.3f);
        Assert.False(bullet.GetComponent<MeshRenderer>().enabled);
        // Health drops from 3 to 2, and the third heart turns black.
        Assert.Equal(2, Level.health.playerHealth);
        Assert.Equal(new[] { Color.red, Color.red, Color.black }, Level.hearts.Select(heart => heart.color));
        // The hit bullet is hidden but not yet destroyed. About five seconds after spawning, both
        // bullets are gone.
        Assert.True(bullet);
        Run(4.7f);
        Assert.False(bullet || stray);
    }

    [Fact]
    public void GuardTouchEndsTheGameOnlyWithoutHealth()
    {
        Begin();
        var player = Level.player.transform.position;
        // At full health, touching the guard does not end the game.
        Put(Level.guard, player);
        Engine.Frame();
        Assert.False(Gm.gameOverScreen.activeSelf);

        Put(Level.guard, 0, 0, 10);
        Engine.Frame();
        // Health is set below zero directly, so the next touch is fatal.
        Level.health.playerHealth = -1;
        Put(Level.guard, player);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(!Gm.healthSystem.activeSelf && Gm.gameOverScreen.activeSelf);
    }

    [Fact]
    public void TakeDownRevealsTheDoorAndRemovesTheGuard()
    {
        Begin();
        TakeDown();
        Assert.True(playerAnim.GetBool("isAttacking") && Gm.attackSFX.isPlaying && Level.door.activeSelf);
        // The counter reaches zero, so the door is shown.
        Assert.Equal(0, patrol.numberOfEnemies);
        Run(1);
        Assert.False(playerAnim.GetBool("isAttacking") || Level.guard);
    }

    [Fact]
    public void TakeDownWithGuardsLeftKeepsTheDoorHidden()
    {
        Begin();
        // With two guards counted, one remains after the takedown and the door stays hidden.
        patrol.numberOfEnemies = 2;
        TakeDown();
        Assert.Equal(1, Shown("The Enemies are still here!"));
        Assert.False(Level.door.activeSelf);
    }

    [Fact]
    public void OpeningTheShownDoorCompletesTheMission()
    {
        Begin();
        TakeDown();
        // The door is only active after the takedown, so it can be reached here.
        Put(Level.player, Level.door.transform.position);
        Engine.Frame();
        Assert.True(Level.door.GetComponent<Animator>().GetBool("isOpening") && Gm.doorSFX.isPlaying);
        Run(2);
        Assert.True(Gm.missionCompleteScreen.activeSelf && !Gm.healthSystem.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BossTurnsSpotsAndFiresForFiveSeconds()
    {
        Begin();
        var boss = Level.boss.GetComponent<Animator>();
        // Expected boss timeline: turning at 4 s, facing opposite by 5 s, turning back at 9 s,
        // reset by 10 s, turning again at 14 s.
        Run(4);
        Assert.True(boss.GetBool("isRotating"));
        Run(1);
        Assert.True(!boss.GetBool("isRotating") && boss.GetBool("isFacingOpposite"));
        Run(4);
        Assert.True(boss.GetBool("isRotatingAgain"));
        Run(1);
        Assert.False(boss.GetBool("isRotatingAgain") || boss.GetBool("isFacingOpposite"));
        Run(4);
        Assert.True(boss.GetBool("isRotating"));

        var look = Level.bossSight.GetComponent<BossLineOfSight>();
        // The player touches the boss sight for one frame and then leaves, yet the attack runs on
        // for about five seconds.
        Put(Level.player, Level.bossSight.transform.position);
        Engine.Frame();
        Put(Level.player, 0, 0, -5);
        Assert.True(boss.GetBool("isAttacking") && look.bulletSpawn1.activeSelf && look.bulletSpawn2.activeSelf);
        Run(2.1f);
        Assert.Equal(2, Shown("bullet fire sound plays"));
        Run(3);
        Assert.False(boss.GetBool("isAttacking") || look.bulletSpawn1.activeSelf || look.bulletSpawn2.activeSelf);
        Assert.True(Level.bossSight.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void RestartBuildsTheOpeningStateAgainAndExitQuits()
    {
        Begin();
        var guard = Level.guard;
        TakeDown();
        // Takes damage and lets time pass, so Restart has changed state to undo.
        Gm.Damage();
        Run(1);
        Gm.Restart();
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(3, Level.health.playerHealth);
        // A new guard object replaces the one removed by the takedown.
        Assert.True(Gm.startMenu.activeSelf && Level.guard && Level.guard != guard && !Level.door.activeSelf);
        Gm.ExitGame();
        Assert.False(Application.isPlaying);
    }
}
