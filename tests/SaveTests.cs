/*
 * Checks that progress outlives the game. Two tests start the host process twice on the same data
 * folder and compare what the second start shows. One writes a damaged save file before starting,
 * and one saves and reloads every section inside the test process. Separate folders under Data
 * keep each test's save apart.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static TestGame;

// saving and loading progress
public class SaveTests
{
    [Fact]
    public void ASecondStartOfTheHostShowsTheProgressOfTheFirst()
    {
        var data = Path.Combine(Data, "second-start");
        var first = Host(new[] { "--data", data }, "frames 10", "send /Canvas StartMain", "frames 130", "send /GameController SkipTutorial", "frames 5",
            "send /GameController InitGame", "frames 700", "send /GameController ToMainMenu", "frames 10", "show /Canvas/Title/Coins");
        Assert.Contains(first, l => l.StartsWith("Firebase event: GameOver"));
        // The last non-empty output line is the coin count shown by the first start.
        var coins = first.Last(l => l.Length > 0);
        Assert.NotEqual("0", coins);

        // The second start must read the save: no config warning, the same coins on the title, and
        // the mission screen instead of the intro.
        var second = Host(new[] { "--data", data }, "frames 10", "show /Canvas/Title/Coins", "send /Canvas StartMain", "frames 5", "show /Canvas/MissionScreen");
        Assert.DoesNotContain(second, l => l.StartsWith("Warning: Config loading failed"));
        // Only the coins and the active state are picked out, and they must appear in that order.
        Assert.Equal(new[] { coins, "active" }, second.Where(l => l == coins || l == "active").ToArray());
    }

    [Fact]
    public void QuittingSavesWhatWasLeftUnsavedAndThePreferencesStay()
    {
        var data = Path.Combine(Data, "quit");
        // The first host goes to the menu, starts again and skips the tutorial without a game
        // over. The second start checks what was saved on quitting.
        Host(new[] { "--data", data }, "frames 10", "send /Canvas StartMain", "frames 130", "send /GameController ToMainMenu", "frames 10",
            "send /Canvas StartMain", "frames 130", "send /GameController SkipTutorial", "frames 5"); // the skip itself saves nothing
        var second = Host(new[] { "--data", data }, "frames 10", "show /Canvas/Title/StagesHint", "send /Canvas StartMain", "frames 5", "show /Canvas/MissionScreen");
        // The hint's text and its state appear together in one line.
        Assert.Contains("Level up for new stages (inactive)", second); // the title's third start hides the hint
        Assert.Contains("active", second); // no intro: the mission screen
    }

    [Fact]
    public void ADamagedSaveFallsBackToNewData()
    {
        var data = Path.Combine(Data, "damaged");
        Directory.CreateDirectory(data);
        // A file that is not a save is written where the save is kept.
        File.WriteAllText(Path.Combine(data, "savegame.dat"), "not a save");
        var output = Host(new[] { "--data", data }, "frames 10", "show /Canvas/Title/Coins", "show /Canvas/Title/LevelPanel/Level");
        Assert.Contains(output, l => l.StartsWith("Warning: Config loading failed"));
        // The title then shows 0 coins and level 1, the values of a new save.
        Assert.Equal(new[] { "0", "1" }, output.Where(l => l.Length > 0).TakeLast(2).ToArray());
    }

    [Fact]
    public void EverySavedSectionMakesTheRoundTrip()
    {
        NewSave();
        var user = UserData.LoadedInstance;
        user.starPoints = 4321; user.level = 7; user.maxScore = 900; user.bonuslessScore = 850.5f; user.TotalMeters = 5000;
        user.isTutorialCompleted = true; user.isSoundMuted = true; user.isMusicMuted = true;
        user.selectedSkin = DefaultSkinNames.alaska; user.unlockedSkins.Add(DefaultSkinNames.alaska);
        UpgradeData.LoadedInstance.headStart.quantity = 3; UpgradeData.LoadedInstance.doubleScore.quantity = 2; UpgradeData.LoadedInstance.moneyDouble.level = 1;
        MissionData.LoadedInstance.slots[1] = new CrateBumpMission { progress = 4, conditionTriggersNeeded = 10, reward = 250, description = "Menu.Missions.MissionDesc.2", num = 2 };
        MissionData.LoadedInstance.nextMissionNum = 5; MissionData.LoadedInstance.completedCount = 12;
        // SaveData writes every section and LoadData(true) replaces the loaded instances, so the
        // checks below read new objects.
        UserDataStorage.Instance.SaveData();
        UserDataStorage.Instance.LoadData(true);

        var loaded = UserData.LoadedInstance;
        Assert.NotSame(user, loaded);
        Assert.Equal((4321, 7, 900, 850.5f, 5000), (loaded.starPoints, loaded.level, loaded.maxScore, loaded.bonuslessScore, loaded.TotalMeters));
        Assert.True(loaded.isTutorialCompleted && loaded.isSoundMuted && loaded.isMusicMuted);
        Assert.Equal(DefaultSkinNames.alaska, loaded.selectedSkin);
        // The default skin stays first in the unlocked list, with alaska added after it.
        Assert.Equal(new[] { DefaultSkinNames.Dafault, DefaultSkinNames.alaska }, loaded.unlockedSkins);
        Assert.Equal((3, 2, 1), (UpgradeData.LoadedInstance.headStart.quantity, UpgradeData.LoadedInstance.doubleScore.quantity, UpgradeData.LoadedInstance.moneyDouble.level));
        // The mission keeps its concrete type across the round trip.
        var mission = Assert.IsType<CrateBumpMission>(MissionData.LoadedInstance.slots[1]);
        Assert.Equal((4f, 10f, 250, 2), (mission.progress, mission.conditionTriggersNeeded, mission.reward, mission.num));
        Assert.Equal((5, 12), (MissionData.LoadedInstance.nextMissionNum, MissionData.LoadedInstance.completedCount));
        // The save file lies at savegame.dat in the data folder.
        Assert.True(File.Exists(Path.Combine(Data, "savegame.dat")));
    }
}
