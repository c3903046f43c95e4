/*
 * Tests the tutorial from a fresh save. ToTutorialRun resets the static step, goes from Menus
 * through the intro movie into Main and starts a run. Play then feeds keys frame by frame as a
 * player would, and the tests check step order from the "Tutorial step" log lines. They also check
 * how each step counts events, that a death resumes at the same step, and that skipping completes
 * the tutorial without mission progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

// the tutorial
public class TutorialTests
{
    /// <summary>
    /// Step class names in the order the run goes through them; Play picks its input by index here,
    /// and the first test compares the log against it.
    /// </summary>
    static readonly string[] Order =
    {
        "TutorialStepJump", "TutorialStepJumpPractice", "TutorialStepSlam", "TutorialStepSlamPractice",
        "TutorialStepDash", "TutorialStepDashPractice", "TutorialStepCombo", "TutorialStepComboPractice", "TutorialStepFinish",
    };

    static void ToTutorialRun()
    {
        NewSave();
        // The step is a static that lives across tests in the one game process, so it is reset
        // here to begin at the first step.
        TutorialController.tutorialStep = 0;
        Load("Menus");
        // Thirty frames in, the intro movie is playing; sixty more bring Main, where InitGame
        // starts the run.
        Do("send /Canvas StartMain", "frames 30");
        Assert.Equal("IntroMovie", SceneManager.GetActiveScene().name);
        Frames(60);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Do("send /GameController InitGame", "frames 2");
    }

    // an obstacle just ahead on the ground: a crate, a block or the wall
    static bool Danger(Player p)
    {
        // An obstacle counts if its bottom is within 1.5 of the ground top and its left edge is
        // 0.8 to 2.2 ahead. With the hero at x 10, a crate starting at 11.5 triggers a jump, but
        // one at 13 does not yet.
        float x = p.transform.position.x;
        return Object.FindObjectsOfType<BoxCollider2D>().Any(c =>
            (c.GetComponent<CrateBehavior>() || c.name == "Wall") && c.bounds.min.y < Scenes.GroundTop + 1.5f
            && c.bounds.min.x - x > 0.8f && c.bounds.min.x - x < 2.2f);
    }

    // plays as a new user would: the action each step asks for, jumping over obstacles
    static void Play(int maxFrames)
    {
        // Starting at -10 lets the very first frame count as grounded. After that, a frame counts
        // only once more than two frames have passed since the last press.
        int pressed = -10;
        for (int f = 0; f < maxFrames && SceneManager.GetActiveScene().name == "Main"; f++)
        {
            // After a death the mission screen comes back, so a new run is started instead of
            // pressing keys.
            if (Show("/Canvas/MissionScreen") == "active") { Do("send /GameController InitGame", "frames 2"); continue; }
            var p = GameController.Instance.player;
            string step = TutorialController.Instance.steps[TutorialController.tutorialStep].GetType().Name;
            bool grounded = p.TimesJumped == 0 && p.GetComponentInChildren<Foot>().isOnGround && f - pressed > 2; // a press acts at the next fixed step
            bool falling = p.TimesJumped == 1 && p.GetComponent<Rigidbody2D>().velocity.y < 0;
            // On the ground it jumps over danger, and every 45 frames in the jump, slam and combo
            // steps to perform the step's action. When falling after one jump in slam, slam
            // practice or combo, it presses Jump again. Dash goes in the dash step, or in combo
            // after two jumps.
            if (grounded && (Danger(p) || (f % 45 == 0 && (step == Order[0] || step == Order[2] || step == Order[6])))) { Do("key Jump"); pressed = f; }
            else if (falling && (step == Order[2] || step == Order[3] || step == Order[6])) Do("key Jump");
            else if (p.canUseSuper && (step == Order[4] || (step == Order[6] && p.TimesJumped == 2))) Do("key Dash");
            Frames(1);
        }
    }

    [Fact]
    public void TheTutorialRunsItsStepsInOrderAndEndsInTheMenus()
    {
        ToTutorialRun();
        Assert.False(At("/Canvas/GameplayUi/GameplayUI/Score").activeSelf);
        Assert.False(At("/Canvas/GameplayUi/GameplayUI/MultSlider").activeSelf);
        Assert.Equal("active", Show("/Canvas/GameplayUi/GameplayUI/ButtonSkipTutorial"));
        Assert.Equal("active", Show("/Canvas/TutorialBanner/Counter"));
        var log = Log(() => Play(9000));

        // Each line reads "Tutorial step N Name", so word 3 is the class name; Distinct drops
        // repeats.
        var steps = log.Where(l => l.StartsWith("Tutorial step ")).Select(l => l.Split(' ')[3]).Distinct().ToArray();
        Assert.Equal(Order.Skip(1), steps); // the first started with the run
        Assert.Contains(log, l => l == "Firebase event: tutorial_complete");
        Assert.True(UserData.LoadedInstance.isTutorialCompleted);
        // On completion the static step goes back to 0, and five frames later the scene is Menus.
        Assert.Equal(0, TutorialController.tutorialStep);
        Frames(5);
        Assert.Equal("Menus", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AStepCountsOnlyItsOwnActionAndPracticeSpawnsBlocks()
    {
        ToTutorialRun();
        var tutorial = TutorialController.Instance;
        // Dash and slam events do not count toward the jump step; only the jump event raises its
        // counter.
        tutorial.Notify(GameEventType.TutorialHeroDash);
        tutorial.Notify(GameEventType.TutorialHeroSlam);
        Frames(2);
        Assert.Equal(0, tutorial.steps[0].numActionsCurrent);
        tutorial.Notify(GameEventType.TutorialHeroJump);
        Frames(2);
        Assert.Equal(1, tutorial.steps[0].numActionsCurrent);
        Assert.Equal("1", Show("/Canvas/TutorialBanner/Counter/Text"));
        // Three jumps complete step 0. Practice then hides the counter and spawns one more crate
        // within 125 frames.
        tutorial.Notify(GameEventType.TutorialHeroJump); Frames(2);
        tutorial.Notify(GameEventType.TutorialHeroJump); Frames(2);
        Assert.Equal(1, TutorialController.tutorialStep);
        Assert.Equal("inactive", Show("/Canvas/TutorialBanner/Counter"));
        int blocks = Object.FindObjectsOfType<CrateBehavior>().Length;
        Frames(2 * 60 + 5);
        Assert.Equal(blocks + 1, Object.FindObjectsOfType<CrateBehavior>().Length);
    }

    [Fact]
    public void ADeathRestartsTheSceneAndResumesAtTheSameStep()
    {
        ToTutorialRun();
        for (int i = 0; i < 3; i++) { TutorialController.Instance.Notify(GameEventType.TutorialHeroJump); Frames(2); }
        Assert.Equal(1, TutorialController.tutorialStep);
        var first = GameController.Instance;
        Frames(500); // the practice block is not jumped: a hit, the death animation, then the restart
        // A new GameController shows the scene was reloaded. The static step stayed at 1, so the
        // next run logs step 1 again.
        Assert.NotSame(first, GameController.Instance);
        Assert.Equal("active", Show("/Canvas/MissionScreen"));
        var log = Log(() => Do("send /GameController InitGame", "frames 2"));
        Assert.Contains(log, l => l == "Tutorial step 1 TutorialStepJumpPractice");
    }

    [Fact]
    public void SkippingCompletesTheTutorialWithoutMissionProgress()
    {
        ToTutorialRun();
        // A distance mission that saves progress is placed in slot 0. It gains nothing while the
        // tutorial runs, and skipping still leaves it at 0.
        var mission = new TravelDistanceMission { conditionTriggersNeeded = 1000, saveProgress = true };
        MissionManager.Instance.slots[0] = mission;
        Frames(60);
        Assert.Equal(0f, mission.progress);
        var log = Log(() => Do("send /GameController SkipTutorial", "frames 2"));
        Assert.True(UserData.LoadedInstance.isTutorialCompleted);
        Assert.Contains(log, l => l == "Firebase event: tutorial_completeSkipped");
        Assert.Equal("active", Show("/Canvas/MissionScreen"));
        Assert.Equal(0f, mission.progress);
    }
}
