/*
 * Plays runs in the game scene through Run, key presses and frames, then checks the hero, the
 * counters and the objects around him. Several tests set GamePoints directly to jump to the
 * multiplier distances. One test places crates and gives them speed to reach the throw height. The
 * last test starts the host process in test-loop mode and reads its printed output.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// a run, its controls, score, coins, crates, spawned boxes, locations, test-loop mode
public class RunTests
{
    [Fact]
    public void TheHeroRunsJumpsSlamsAndDashesWhileScoreAndCoinsCount()
    {
        var gc = Run(spawn: true);
        var p = gc.player;
        Frames(60);
        // After 60 frames the hero is on the ground and running at about 5 units a second.
        Assert.InRange(p.GetComponent<Rigidbody2D>().velocity.x, 4.5f, 5.5f);
        Assert.True(p.GetComponentInChildren<Foot>().isOnGround);

        Do("key Jump", "frames 15");
        Assert.Equal(1, p.TimesJumped);
        // A jump lifts him more than 1.5 above the ground top, and the right-hand legend then
        // offers Slam.
        Assert.True(p.transform.position.y > Scenes.GroundTop + 1.5f);
        Assert.Equal("Slam", Show("/Canvas/GameplayUi/GameplayUI/ControlsLegend/Right/Text"));
        // A crate copied from the first tile is placed 2.5 ahead of the hero and 2 below him, in
        // the path of the slam.
        var crate = Object.Instantiate(At("/Tile_1/Crate(Clone)"), p.transform.position + new Vector3(2.5f, -2, 0), Quaternion.identity);
        var heights = new CrateHeightTravelDistanceMission { conditionTriggersNeeded = 100000, saveProgress = true };
        MissionManager.Instance.slots[0] = heights;
        float rise = 0;
        // Holds the last y of every crate, so Frame can add up each frame's upward movement.
        var lastY = Object.FindObjectsOfType<CrateBehavior>().ToDictionary(c => c, c => c.transform.position.y);
        void Frame() // the crates' rise, each frame
        {
            Frames(1);
            foreach (var c in Object.FindObjectsOfType<CrateBehavior>())
            {
                // Only upward steps are added, so a crate falling back is not subtracted. A crate
                // first seen this frame only records its height.
                if (lastY.TryGetValue(c, out var y)) rise += Mathf.Max(0, c.transform.position.y - y);
                lastY[c] = c.transform.position.y;
            }
        }
        Do("key Jump");
        while (p.TimesJumped > 0) Frame();
        Frame(); Frame(); // the bump's force acts at the next fixed step
        Assert.True(crate.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.True(Camera.main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BumpShake"));
        Assert.False(p.slamTrail.GetBool("IsDashing"));
        for (int i = 0; i < 60; i++) Frame();
        Assert.True(crate.transform.position.y > p.transform.position.y + 5); // thrown out of his way
        // The crate-height mission must count the same rise the test summed, within one metre.
        Assert.InRange(heights.progress, rise - 1, rise + 1); // each metre of the throw counted once

        Do("key Dash", "frames 10");
        Assert.True(p.isSprinting);
        // The dash doubles his speed, and after another 60 frames it has worn off.
        Assert.Equal(2 * p.BonuslessSpeed, p.Speed);
        Frames(60);
        Assert.False(p.isSprinting);

        Frames(60);
        // Six coins are picked up in this run and the counter shows the same; the score shows
        // GamePoints cut to an integer.
        Assert.Equal(6, GameController.starPoints);
        Assert.Equal("6", Show("/Canvas/GameplayUi/GameplayUI/CoinsContainer/Coins"));
        Assert.Equal(((int)GameController.GamePoints).ToString(), Show("/Canvas/GameplayUi/GameplayUI/Score"));
        // Spawned crates and barrels appear ahead as copies of the tile's crate.
        Assert.True(Object.FindObjectsOfType<CrateBehavior>().Count(c => c.name.StartsWith("Crate(Clone)(Clone)") || c.name.StartsWith("Barrel")) > 0);
    }

    [Fact]
    public void ACrateThrownOver30MetresAboveItsStartReportsTheThrowAchievementOnce()
    {
        var gc = Run();
        for (int i = 0; i < 2; i++)
        {
            // Each crate is placed 30 ahead and then given 40 upward, so it rises more than 31
            // above the ground top.
            var crate = Object.Instantiate(At("/Tile_1/Crate(Clone)"), gc.player.transform.position + new Vector3(30, 0.5f, 0), Quaternion.identity);
            Frames(2);
            crate.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 40); // about 0.7 m a frame
            Frames(90);
            Assert.True(crate.transform.position.y > Scenes.GroundTop + 31);
        }
        // Two throws produce one achievement line in the whole debug output.
        Assert.Single(Debug.Lines, l => l == "GooglePlay: achievement achievement_create_throw"); // once a game, whatever ran before
    }

    [Fact]
    public void TheMultiplierRisesAtItsDistancesUpToFive()
    {
        var gc = Run();
        Frames(3);
        Assert.Equal(1, gc.surviveMultiplier);
        // 500 points lift the multiplier to 3 and its sprite to mult_x3, and later 100000 reaches
        // the cap of 5.
        GameController.GamePoints = 500;
        Frames(60);
        Assert.Equal(3, gc.surviveMultiplier);
        Assert.Equal("mult_x3", At<UnityEngine.UI.Image>("/Canvas/GameplayUi/GameplayUI/MultSlider/Multiplier").sprite.name);
        GameController.GamePoints = 100000;
        Frames(120);
        Assert.Equal(5, gc.surviveMultiplier);
    }

    [Fact]
    public void ACoinCountsDoubleWithTheDoublerAndTheMultiplier()
    {
        var gc = Run();
        // With the money doubler and 200 points the multiplier is 2, so each of the 6 coins counts
        // 2 × 2, which gives 24 in all.
        UpgradeData.LoadedInstance.moneyDouble.level = 1;
        GameController.GamePoints = 200;
        Frames(120);
        Assert.Equal(2, gc.surviveMultiplier);
        Assert.Equal(6 * 2 * 2, GameController.starPoints);
    }

    [Fact]
    public void TheLocationChangesBehindTheTransitionScreen()
    {
        var gc = Run(level: 13);
        // The first tile is destroyed before the next location is queued, and 1200 frames cover
        // the whole transition.
        Object.Destroy(At("/Tile_1"));
        Frames(2);
        var log = Log(() => { Do("send /Locations QueueNextLocation"); Frames(1200); });
        Assert.Contains(log, l => l == "Location skin: Outdoor");
        Assert.Contains(log, l => l == "GooglePlay: achievement achievement_location2");
        Assert.False(LocationManager.isTransitioning);
        Assert.Equal("active", Show("/Locations/LocationOutdoor"));
        Assert.Equal("inactive", Show("/Locations/LocationDefault"));
        Assert.Equal("inactive", Show("/TransitionScreen"));
    }

    [Fact]
    public void TestLoopModeFromTheHostStartsAtOnceAndRestartsAfterItsTime()
    {
        // Host runs the game as a separate process on its own data folder, with a test-loop time
        // of 2 seconds.
        var output = Host(new[] { "--data", System.IO.Path.Combine(Data, "test-loop"), "--test-loop", "2" },
            "frames 10", "send /Canvas StartMain", "frames 100", "show /Canvas/MissionScreen", "frames 300");
        // The mission screen is reported inactive because test-loop mode goes straight into play.
        Assert.Contains("inactive", output);
        Assert.Equal(2, output.Count(l => l == "Logging event: RestartGame")); // at 2 s and 4 s of the 5 s in Main
    }
}
