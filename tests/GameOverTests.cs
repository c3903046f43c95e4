/*
 * These tests end runs through a crate hit, a pit, a wall, the Langolier, or by setting IsGameOver
 * and calling DoGameOverStuff, then check the screens shown, saved scores, logged events, ads and
 * prompts. Log captures the lines written while its action runs, and the GameOver event lines are
 * matched by their cause= value. Setting GamePoints to 200 before death is what gets the
 * resurrection modal offered, and with fewer points GameOver shows directly. The last tests cover
 * pause, restart, the menus scene and the settings tab that edits or resets the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// death, game over, resurrection, ads, rate prompt; pause, restart, menus, settings tab
public class GameOverTests
{
    /// <summary>
    /// clones the first tile's crate dx units ahead of the player, half a unit above
    /// Scenes.GroundTop.
    /// </summary>
    static GameObject CrateAhead(Player p, float dx)
        => Object.Instantiate(At("/Tile_1/Crate(Clone)"), new Vector3(p.transform.position.x + dx, Scenes.GroundTop + 0.5f, 0), Quaternion.identity);

    [Fact]
    public void ACrateHitEndsTheRunAfterTheThirdDeathLoopAndKeepsTheBestScore()
    {
        var gc = Run();
        // 30 frames let the run get under way before the crate is placed 1.5 units ahead.
        Frames(30);
        CrateAhead(gc.player, 1.5f);
        var log = Log(() => Frames(60));
        // the run is over after 60 frames, but the GameOver screen only appears once the 150
        // further frames have passed.
        Assert.True(GameController.IsGameOver);
        Assert.Equal("inactive", Show("/Canvas/GameOver"));
        // both capture windows are joined, so the GameOver event is found whichever window it was
        // logged in.
        log = log.Concat(Log(() => Frames(150))).ToArray();
        Assert.Equal("active", Show("/Canvas/GameOver"));
        Assert.Equal(0f, gc.player.GetComponent<Rigidbody2D>().velocity.x); // thrown back, then held by its sticky material
        Assert.Contains(log, l => l.StartsWith("Firebase event: GameOver") && l.Contains("cause=Hit"));
        // the (int) cast truncates, and the same whole score must be the max score, the total
        // meters and the leaderboard entry.
        int score = (int)GameController.GamePoints;
        Assert.Equal(score, UserData.LoadedInstance.maxScore);
        Assert.Equal(score, UserData.LoadedInstance.TotalMeters);
        Assert.Equal(score, GooglePlayManager.Instance.Scores["leaderboard_scoreids"]);
        Frames(60);
        // "####" rounds to a whole number without leading zeros, e.g. 123.6 shows as 124, while
        // Best shows the truncated score.
        Assert.Equal(GameController.GamePoints.ToString("####"), Show("/Canvas/GameOver/Score"));
        Assert.Equal(score.ToString(), Show("/Canvas/GameOver/Best"));
    }

    [Fact]
    public void APitEndsTheRunButNotWithTheHeadStart()
    {
        var gc = Run();
        var p = gc.player;
        // from x = 140 the player runs into a pit within the 300 frames.
        p.transform.position = new Vector3(140, p.transform.position.y, 0);
        var log = Log(() => Frames(300));
        Assert.Contains(log, l => l.StartsWith("Firebase event: GameOver") && l.Contains("cause=Pit"));

        // the head start is stocked before the run loads, so its button is offered.
        gc = Run(before: () => UpgradeData.LoadedInstance.headStart.quantity = 1);
        gc.player.transform.position = new Vector3(144, gc.player.transform.position.y, 0);
        Do("click /Canvas/GameplayUi/GameplayUI/Expendables/HeadStart");
        Assert.True(BonusManager.IsScoreHeadStartActive);
        Frames(120);
        Assert.False(GameController.IsGameOver);
        // with the head start clicked at x = 144 the player is carried over the pit, past x = 155.
        Assert.True(gc.player.transform.position.x > 155);
    }

    [Fact]
    public void StandingStillOrTheLangolierEndTheRun()
    {
        var gc = Run();
        // the wall 3 units ahead, one unit above the ground, stops the player; Single also
        // requires exactly one such GameOver event.
        Object.Instantiate(At("/Tile_1/Wall"), new Vector3(gc.player.transform.position.x + 3, Scenes.GroundTop + 1, 0), Quaternion.identity);
        var log = Log(() => Frames(300));
        Assert.Single(log, l => l.StartsWith("Firebase event: GameOver") && l.Contains("cause=NotMovingForward"));

        gc = Run();
        // with UserFollow disabled the Langolier stays where it is put, on the player, and 3
        // frames are enough to end the run.
        At<UserFollow>("/Langolier").enabled = false;
        At("/Langolier").transform.position = gc.player.transform.position;
        log = Log(() => Frames(3));
        Assert.Contains(log, l => l.StartsWith("Firebase event: GameOver") && l.Contains("cause=Langolier"));
    }

    [Fact]
    public void AWatchedAdResurrectsTheHeroWithTheScreenCleared()
    {
        var gc = Run();
        // 200 points are enough for the resurrection to be offered.
        GameController.GamePoints = 200;
        Frames(30);
        CrateAhead(gc.player, 1.5f);
        Frames(240);
        Assert.Equal("active", Show("/Canvas/ModalResurrection"));
        Assert.Equal("inactive", Show("/Canvas/GameOver"));
        var log = Log(() => Do("send /Canvas/ModalResurrection OnWatchClick", "frames 30"));
        Assert.False(GameController.IsGameOver);
        // watching the ad spends the last resurrection.
        Assert.Equal(0, gc.resurrectionsLeft);
        // no crate may remain within 50 units of the player.
        Assert.DoesNotContain(Object.FindObjectsOfType<CrateBehavior>(), c => Mathf.Abs(c.transform.position.x - gc.player.transform.position.x) < 50);
        Assert.Equal("inactive", Show("/Canvas/ModalResurrection"));
        Assert.Equal("active", Show("/Canvas/GameplayUi"));
    }

    [Fact]
    public void ResurrectionIsOfferedOnlyWithAMultiplierAndIsRefusedWhenItRunsOut()
    {
        var gc = Run();
        CrateAhead(gc.player, 1.5f);
        // with no points, the run goes straight to GameOver without the modal.
        Frames(240);
        Assert.Equal("inactive", Show("/Canvas/ModalResurrection"));
        Assert.Equal("active", Show("/Canvas/GameOver"));

        gc = Run();
        GameController.GamePoints = 200;
        Frames(30);
        CrateAhead(gc.player, 1.5f);
        Frames(240);
        Assert.Equal("active", Show("/Canvas/ModalResurrection"));
        // left unanswered, the modal closes within 200 frames and the run stays over.
        Frames(200);
        Assert.Equal("inactive", Show("/Canvas/ModalResurrection"));
        Assert.Equal("active", Show("/Canvas/GameOver"));
        Assert.True(GameController.IsGameOver);
    }

    [Fact]
    public void TheDoubleRewardIsPaidThroughARewardedAd()
    {
        // the saved mission is complete, one game of one, with a reward of 50, so the game over
        // screen offers doubling it.
        var gc = MissionScreen(level: 2, before: () => MissionData.LoadedInstance.slots[0] = new GamesPlayedMission { progress = 1, conditionTriggersNeeded = 1, reward = 50, description = "Menu.Missions.MissionDesc.1" });
        Do("send /GameController InitGame", "frames 2");
        GameController.IsGameOver = true;
        gc.DoGameOverStuff("test");
        Frames(300);
        // starPoints are read after the normal payout, so the claim must add exactly 50 more.
        int paid = UserData.LoadedInstance.starPoints;
        Assert.Equal("active", Show("/Canvas/GameOver/DoubleReward"));
        Assert.Equal("Play 1 game", Show("/Canvas/GameOver/Mission/Description"));
        Do("send /Canvas/GameOver OnShowRewardedVideoClick", "frames 2");
        Assert.Equal("active", Show("/Canvas/GameOver/ModalDoubleReward"));
        Do("send /Canvas/GameOver OnClaimClick", "frames 30");
        Assert.Equal(paid + 50, UserData.LoadedInstance.starPoints);
        Assert.Equal("inactive", Show("/Canvas/GameOver/ModalDoubleReward"));
    }

    [Fact]
    public void AnInterstitialOrTheRatePromptFollowsAGameOver()
    {
        var gc = Run();
        // with three runs and no waiting time, the game over shows an interstitial video.
        Session.Instance.timesRun = 3;
        Adverts.Instance.showInterstitialAfterSeconds = 0;
        GameController.IsGameOver = true;
        var log = Log(() => gc.DoGameOverStuff("test"));
        Assert.Contains(log, l => l == "UnityAds: showing video");

        gc = MissionScreen();
        Frames(1300); // more than 20 s since the interstitial
        Do("send /GameController InitGame", "frames 2");
        Session.Instance.timesRun = 3;
        // a 1000 second wait keeps the interstitial away, so the rate prompt can show.
        Adverts.Instance.showInterstitialAfterSeconds = 1000;
        PlayerPrefsX.SetBool("WasRateButtonClicked", false);
        foreach (var f in new[] { "askCounter", "askedInThisSession" }) // as in a new session of the app
            typeof(RateTool).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(RateTool.Instance, f == "askCounter" ? (object)0 : false);
        GameController.GamePoints = 200;
        Frames(30);
        GameController.IsGameOver = true;
        // canceling the resurrection ends the run and brings up the rate dialog; two yes answers
        // open the store page and record the click.
        log = Log(() => gc.ResurectionCanceled());
        Assert.Contains(log, l => l.StartsWith("AndroidDialog: : Are you having fun?"));
        log = Log(() => Do("answer yes", "answer yes"));
        Assert.Contains(log, l => l == "OpenURL: market://details?id=com.mitara.angryphil");
        Assert.True(PlayerPrefsX.GetBool("WasRateButtonClicked"));
    }

    [Fact]
    public void PauseResumeRestartAndBackToTheMenus()
    {
        var gc = Run();
        Do("send /GameController TogglePause", "frames 5");
        // at timeScale 0 the player's x must not change over 30 frames.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("active", Show("/Canvas/Pause"));
        float x = gc.player.transform.position.x;
        Frames(30);
        Assert.Equal(x, gc.player.transform.position.x);
        Do("send /GameController TogglePause", "frames 30");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("inactive", Show("/Canvas/Pause"));
        Assert.True(gc.player.transform.position.x > x);

        Do("send /GameController Restart", "frames 2");
        // Restart reloads, creating a new GameController and showing the mission screen.
        Assert.NotSame(gc, GameController.Instance);
        Assert.Equal("active", Show("/Canvas/MissionScreen"));

        // the argument picks the Shop panel inside the Menus scene.
        Do("send /GameController ToMainMenu Shop", "frames 5");
        Assert.Equal("Menus", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("active", Show("/Canvas/Shop"));
    }

    [Fact]
    public void SpaceOnTheGameOverScreenRestarts()
    {
        var gc = Run();
        GameController.IsGameOver = true;
        gc.DoGameOverStuff("test");
        // two frames let the game over screen take input before Space restarts.
        Do("frames 2", "key Space", "frames 3");
        Assert.NotSame(gc, GameController.Instance);
    }

    [Fact]
    public void TheSettingsTabEditsOrResetsTheSave()
    {
        var gc = MissionScreen(level: 5, coins: 10);
        Do("send /GameController ShowSettingsTab");
        Assert.Equal("10", Show("/Canvas/SettingsTab/ed_coins"));
        // the edited fields are saved, and the level that was not edited stays at 5.
        Do("set /Canvas/SettingsTab/ed_coins 777", "set /Canvas/SettingsTab/ed_maxScore 1234", "send /GameController SaveSettings", "frames 3");
        Assert.Equal(777, UserData.LoadedInstance.starPoints);
        Assert.Equal(1234, UserData.LoadedInstance.maxScore);
        Assert.Equal(5, UserData.LoadedInstance.level);

        // reset all clears the save back to 0 coins, level 1 and the tutorial not completed.
        Do("send /GameController ShowSettingsTab", "set /Canvas/SettingsTab/ed_reset_all true", "send /GameController SaveSettings", "frames 3");
        Assert.Equal(0, UserData.LoadedInstance.starPoints);
        Assert.Equal(1, UserData.LoadedInstance.level);
        Assert.False(UserData.LoadedInstance.isTutorialCompleted);
    }
}
