/*
 * Plays the example's scene through Game.Run and checks positions, HP, UI states and printed
 * lines. The constructor rebuilds the scene with Game.Build, which resets Engine, and sends
 * Console output to a fresh log. Every test therefore starts at frame 0 with an empty log that
 * Logged counts whole lines in. The route arrays are command lists that later tests replay to
 * reach a clue before their own steps; ToClue4 extends ToClue3 by one more walk toward -z.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs played through the example's scene and commands, then the rules they rest on.</summary>
public class JobTests
{
    /// <summary>
    /// Each move is N frames of 0.02 s, so 160 frames hold the right axis for 3.2 s.
    /// </summary>
    static readonly string[] ToClue2 = { "move 1 0 160" };
    static readonly string[] ToClue3 = { "move 1 0 160", "wait 60", "move 1 0 25", "wait 400", "move 0 -1 56" };
    static readonly string[] ToClue4 = ToClue3.Append("move 0 -1 14").ToArray();
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Console.SetOut(log);
        Game.Build();
    }

    static void Play(params string[] lines) { foreach (var line in lines) Game.Run(line); }
    static Transform At(string name) => GameObject.Find(name)?.transform;
    static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Lines are trimmed before the compare, so Stop with no clip, which prints "Audio: stopped "
    /// with a trailing space, counts as "Audio: stopped".
    /// </summary>
    int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void WalkFollowsTheLevelledCameraAndTurnsATenthAStep()
    {
        Play("aim Boid0", "move 0 1 1");
        // Boid0 lies toward yaw atan2(-5, 8), about -32 degrees. One step turns the player a tenth
        // of that, -3.2, which reads back as about 356.8 because eulerAngles are in [0, 360).
        Assert.Equal(360 + 0.1f * (float)(Math.Atan2(-5, 8) * 180 / Math.PI), At("Player").eulerAngles.y, 2);
        Play("move 0 1 49");
        // Boid0 is above the eyes, yet after 50 frames the player stands 3 units along the level
        // direction (-5, 0, 8), at its start height of 1.
        Assert.True(Vector3.Distance(new Vector3(-5, 0, 8).normalized * 3 + Vector3.up, At("Player").position) < 1e-3f);
    }

    [Fact]
    public void LookingUpRaisesAllRigsElseRigTwoGetsOne()
    {
        var freeLook = Get<CinemachineFreeLook>("CM FreeLook1");
        Play("aim Boid0", "wait 1");
        for (int i = 0; i < 3; i++) Assert.Equal(1.5f, freeLook.GetRig(i).GetCinemachineComponent<CinemachineComposer>().m_ScreenY);
        // Clue1 at y 0.5 is below the eyes at 1.6, so the view looks down and only rig 2 is
        // checked.
        Play("aim Clue1", "wait 1");
        Assert.Equal(1f, freeLook.GetRig(2).GetCinemachineComponent<CinemachineComposer>().m_ScreenY);
    }

    [Fact]
    public void EscapeLoadsTheMenuStopsTheMusicAndShowsTheCursor()
    {
        Play("wait 1");
        Assert.False(Cursor.visible);
        Play("press Escape 1");
        Assert.Equal(1, Logged("Loading scene MenuScene"));
        Assert.Equal(1, Logged("Audio: stopped"));
        Assert.True(Cursor.visible);
        // The Single load empties the scene at the end of that frame, so no Player remains.
        Assert.Null(At("Player"));
    }

    [Fact]
    public void FallingOffTheGroundEndsTheGameOnce()
    {
        // Ground spans x -7 to 17; 2.6 s of walking left takes the player past its edge, and the
        // long fall still logs Game Over once.
        Play("move -1 0 130", "wait 60");
        Assert.True(At("Player").position.y < -5);
        Assert.Equal(1, Logged("Game Over!"));
    }

    [Fact]
    public void WalkingIntoTheEnemyEndsTheGame()
    {
        Play("move 0 -1 50");
        Assert.True(Get<GameManager>("GameManager").gameOver);
    }

    [Fact]
    public void ABulletCostsThirteenHP()
    {
        Play("move -1 0 50");
        // One hit from the bullet at x -3 gives 100 - 13 = 87, drawn as a fill of 0.87.
        Assert.Equal(87f, Get<PlayerStats>("Player").currentHP);
        Assert.Equal(0.87f, Get<Image>("HPImage").fillAmount, 4);
    }

    [Fact]
    public void ClueOneIsTakenToEpicPercussion()
    {
        Play("move 0 1 50");
        Assert.Null(At("Clue1"));
        Assert.Equal(1, Logged("Audio: playing EpicPercussion"));
    }

    [Fact]
    public void ClueTwoLuresTheBoidsAndRaisesTheLift()
    {
        var lift = At("ElevatorPlatform2");
        Play(ToClue2);
        float boidAway = Vector3.Distance(At("Boid0").position, At("Clue2").position);
        for (int i = 0; i < 60; i++)
        {
            Play("wait 1");
            // While the lift is below 2 units, its tilt is 45 degrees per unit of height, so 1
            // unit up means 45 and the tilt reaches 90 by 2.
            if (lift.position.y < 2f) Assert.Equal(45 * lift.position.y, lift.eulerAngles.x, 1);
        }
        Assert.Equal(90f, lift.eulerAngles.x, 1);
        Assert.InRange(lift.position.y, 9f, 9.3f);
        Assert.True(Get<Elevator2>("ElevatorPlatform2").isRaised);
        // Sixty frames at 0.04 units each bring Boid0 2.4 units nearer Clue2.
        Assert.Equal(boidAway - 60 * 0.04f, Vector3.Distance(At("Boid0").position, At("Clue2").position), 2);
        Assert.Null(At("Enemy"));
    }

    [Fact]
    public void TheRaisedLiftDropsAndTheWorldTurnsOver()
    {
        Play(ToClue2);
        Play("wait 60", "move 1 0 25", "wait 10");
        Assert.InRange(At("ElevatorPlatform2").position.y, 8.5f, 9.1f);
        Assert.Equal(0f, Get<CinemachineFreeLook>("CM FreeLook1").m_Lens.Dutch);
        Play("wait 90");
        Assert.InRange(At("ElevatorPlatform2").position.y, 7f, 7.4f);
        Play("wait 400");
        Assert.InRange(At("ElevatorPlatform2").position.y, 1.5f, 2f);
        Assert.Equal(180f, Get<CinemachineFreeLook>("CM FreeLook1").m_Lens.Dutch);
        Assert.True(Get<TextMeshProUGUI>("LostOrientationText").enabled);
    }

    [Fact]
    public void ClueThreeRightsTheWorldAndOpensClueFour()
    {
        Play(ToClue3);
        Assert.Equal(0f, Get<CinemachineFreeLook>("CM FreeLook1").m_Lens.Dutch);
        Assert.False(Get<TextMeshProUGUI>("LostOrientationText").enabled);
        Assert.Null(At("Clue3TriggerArea"));
        Assert.True(Get<SphereCollider>("Clue4TriggerArea").enabled);
    }

    [Fact]
    public void ClueFourReleasesTheDouble()
    {
        Play(ToClue4);
        Play("wait 110");
        var self = At("MindBendingSelf(Clone)");
        Assert.True(Vector3.Distance(new Vector3(-1.502046f, 0.26107f, -10.231f), self.position) < 1e-3f);
        Assert.True(Vector3.Distance(self.forward, (At("Player").position - self.position).normalized) < 1e-3f);
        Assert.True(Get<Shooting>("Player").shootingEnabled);
        Assert.True(Get<Image>("Crosshair").enabled);
    }

    [Fact]
    public void ShootingTheDoubleCostsTwiceTheDistanceAndSpawnsEnemies()
    {
        Play(ToClue4);
        Play("wait 110", "aim MindBendingSelf(Clone)");
        // Expected HP is 100 less twice the distance from player to double at the moment of
        // aiming; a double 10 units away would leave 80.
        float hp = 100 - 2 * Vector3.Distance(At("Player").position, At("MindBendingSelf(Clone)").position);
        Play("click 1", "wait 1");
        Assert.Equal(hp / 100, Get<Image>("HPImage").fillAmount, 3);
        Assert.Equal(hp, Get<PlayerStats>("Player").currentHP, 3);
        var bar = At("HPImage_Enemy_Frame");
        // The enemy bar's frame sits 0.7 above Enemy(Clone) and faces the player.
        Assert.Equal(At("Enemy(Clone)").position + new Vector3(0, 0.7f, 0), bar.position);
        Assert.True(Vector3.Distance(bar.forward, (At("Player").position - bar.position).normalized) < 1e-3f);
        // Four more clicks make five hits, which remove the double, hide the HP bar and end the
        // game.
        Play("click 4");
        Assert.Null(At("MindBendingSelf(Clone)"));
        Assert.False(Get<Image>("HPImage").enabled);
        Assert.True(Get<GameManager>("GameManager").gameOver);
    }

    [Fact]
    public void ShootingAnEnemyDestroysIt()
    {
        Play(ToClue4);
        Play("wait 110", "aim MindBendingSelf(Clone)", "click 1", "aim Enemy(Clone)", "click 1");
        Assert.Null(At("Enemy(Clone)"));
    }

    [Fact]
    public void TheBossComesAfterFiveSecondsAndFallsAfter125Hits()
    {
        Play(ToClue4);
        // The boss is still absent after 240 frames, 4.8 s, and present 20 frames later, at 5.2 s.
        Play("wait 240");
        Assert.Null(At("Boss(Clone)"));
        Play("wait 20");
        Assert.True(Get<Image>("HPImage_Boss").enabled);
        Assert.True(Get<Jump>("Player").enableJump);
        Assert.Equal(1, Logged("Audio: playing BossMusic"));
        Play("aim Boss_Body", "click 124");
        // 124 hits leave 80 of the boss's 10000 HP, a fill of 0.008. Each hit therefore costs 80
        // (124 × 80 = 9920), and the 125th hit ends the fight.
        Assert.Equal(80f / 10000, Get<Image>("HPImage_Boss").fillAmount, 5);
        Play("click 1");
        Assert.Null(At("Boss(Clone)"));
        Assert.True(Get<TextMeshProUGUI>("WinText").enabled);
        Assert.Equal(1, Logged("Audio: playing WinMusic"));
    }

    [Fact]
    public void JumpingLandsSafelyAndAFallHurtsByItsHeight()
    {
        Play("wait 1");
        Get<Jump>("Player").enableJump = true;
        Play("press Space 1", "wait 10");
        Assert.True(At("Player").position.y > 1.5f);
        Play("wait 100", "move 1 0 133", "move 0 -1 80", "wait 100");
        Assert.Equal(1f, At("Player").position.y, 3);
        // A 7-unit fall costs 2 HP a unit, leaving 86.
        Assert.Equal(100f - 2 * 7, Get<PlayerStats>("Player").currentHP, 2);
    }

    [Fact]
    public void TheLiftSwingsAndIsHeldAboveEndHeight()
    {
        Play("wait 1");
        // One frame at t = 0.02 s lifts the platform by 10·cos(0.02)·0.02, about 0.19996.
        Assert.Equal(10 * Math.Cos(0.02) * 0.02, At("ElevatorPlatform").position.y, 4);
        Play("wait 199");
        Assert.Equal(0f, At("ElevatorPlatform").position.y);
    }

    [Fact]
    public void AStairSwaysOneUnitAroundWhereItStands()
    {
        var stair = At("Stair5");
        float low = 1, high = -1;
        for (int i = 0; i < 320; i++)
        {
            Play("wait 1");
            low = Math.Min(low, stair.position.z);
            high = Math.Max(high, stair.position.z);
        }
        // Over 320 frames, 6.4 s, the stair's z comes within 0.01 of both -1 and 1.
        Assert.InRange(low, -1f, -0.99f);
        Assert.InRange(high, 0.99f, 1f);
    }

    [Fact]
    public void FallsUnderFiveDoNoHarmAndOneBeyondWhatIsLeftEndsTheGame()
    {
        Play("wait 1");
        var stats = Get<PlayerStats>("Player");
        // Falls below 5 are harmless. A fall of 51 costs 102 at 2 HP a unit, more than the 100
        // left, and HP stops at 0.
        stats.ApplyFallDamage(4.9f);
        Assert.Equal(100f, stats.currentHP);
        stats.ApplyFallDamage(51);
        Assert.Equal(0f, stats.currentHP);
        Assert.True(Get<GameManager>("GameManager").gameOver);
    }

    [Fact]
    public void TheEighthBulletEndsTheGame()
    {
        Play("wait 1");
        var stats = Get<PlayerStats>("Player");
        for (int i = 0; i < 7; i++) stats.ApplyBulletDamage(13);
        // Seven hits of 13 take 91, leaving 9; the eighth takes HP to 0, not -4.
        Assert.Equal(9f, stats.currentHP);
        Assert.False(Get<GameManager>("GameManager").gameOver);
        stats.ApplyBulletDamage(13);
        Assert.Equal(0f, stats.currentHP);
        Assert.True(Get<GameManager>("GameManager").gameOver);
    }

    [Fact]
    public void TheBossSpawnsOnlyOnce()
    {
        Play("wait 1");
        Get<Shooting>("Player").shootingEnabled = true;
        // Twelve seconds with shooting on is past the boss's arrival, yet only one Boss exists and
        // BossMusic played once.
        Play("wait 600");
        Assert.Single(GameObject.FindGameObjectsWithTag("Boss"));
        Assert.Equal(1, Logged("Audio: playing BossMusic"));
    }
}
