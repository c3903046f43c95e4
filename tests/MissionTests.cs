/*
 * Checks missions on the missions screen and during a run. MissionScreen, Run and the mission data
 * set the stage, and the tests then read slot texts, save fields and mission progress. A mission
 * counts through Notify with an event type and an amount, and ReEvaluateCondition turns the counts
 * into progress; this pair is used to test every mission kind. Other tests follow a mission from
 * completion in a run to its reward at game over, the reset of unsaved progress between
 * OnGameStart and OnGameOver, and the endless cycling of the mission list.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// the missions screen, and mission progress in a run
public class MissionTests
{
    /// <summary>
    /// Slot i is the i-th child under the screen's Slots object, in on-screen order.
    /// </summary>
    static Transform Slot(int i) => At("/Canvas/MissionScreen/Slots").transform.GetChild(i);

    [Fact]
    public void SlotsAreFilledFromTheListAndLockedOnesSayTheirLevel()
    {
        // At level 8 two slots hold missions, and the third is still locked until level 11.
        MissionScreen(level: 8);
        Assert.Equal("Play 1 game", Slot(0).Find("Description/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Bump 10 crates", Slot(1).Find("Description/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("375", Slot(1).Find("SkipBtn/Fee").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Level up from level 11 to open this slot", Slot(2).GetComponentInChildren<UnityEngine.UI.Text>().text);
        // nextMissionNum ends at 2 once these slots are filled.
        Assert.Equal(2, MissionData.LoadedInstance.nextMissionNum);
    }

    [Fact]
    public void SkippingAsksToConfirmThenTakesTheFeeAndPutsTheNextMission()
    {
        // At level 2 only the first slot is open. The skip fee is 75, so 100 coins pay for one
        // skip (leaving 25) but not a second.
        MissionScreen(level: 2, coins: 100);
        Do("click /Canvas/MissionScreen/Slots/MissionInProgress(Clone)/SkipBtn");
        Assert.Equal("active", Show("/Canvas/ModalController/ModalConfirm"));
        Assert.Equal(100, UserData.LoadedInstance.starPoints);
        // Twenty frames let the confirm modal close and the slot refill with mission 2.
        Do("click /Canvas/ModalController/ModalConfirm/OkBtn", "frames 20");
        Assert.Equal("inactive", Show("/Canvas/ModalController/ModalConfirm")); // the scene's OK also closes it
        Assert.Equal(25, UserData.LoadedInstance.starPoints);
        Assert.Equal(2, MissionData.LoadedInstance.slots[0].num);
        Assert.Equal("Bump 10 crates", Slot(0).Find("Description/Text").GetComponent<UnityEngine.UI.Text>().text);

        Do("click /Canvas/MissionScreen/Slots/MissionInProgress(Clone)/SkipBtn");
        // 25 coins are below the 75 fee, so the money modal opens and the slot keeps mission 2.
        Assert.Equal("active", Show("/Canvas/ModalController/ModalMoney"));
        Assert.Equal(2, MissionData.LoadedInstance.slots[0].num);
    }

    [Fact]
    public void AMissionCompletesInARunAndItsRewardIsPaidAtGameOver()
    {
        // At level 2 the first slot holds the play-one-game mission, which completes during this
        // run.
        var gc = Run(level: 2);
        var log = Log(() => Frames(200));
        var mission = MissionData.LoadedInstance.slots[0];
        Assert.True(mission.isComplete);
        Assert.Equal(1, MissionData.LoadedInstance.completedCount);
        Assert.Contains(log, l => l == "Firebase event: MissionComplete Mission=GamesPlayedMission MissionDescr=Menu.Missions.MissionDesc.1");
        // Completion shows one pop-up, and it is gone 130 frames later.
        Assert.Equal(1, At("/Canvas/PopUps").transform.childCount);
        Frames(130);
        Assert.Equal(0, At("/Canvas/PopUps").transform.childCount);

        // The run is ended by setting IsGameOver and calling DoGameOverStuff directly, and the 300
        // frames let the game-over flow pay out.
        GameController.IsGameOver = true;
        gc.DoGameOverStuff("test");
        Frames(300);
        // The coins equal the mission's reward of 50 plus the coins picked up in the run, and the
        // paid mission leaves its slot empty.
        Assert.Equal(50 + GameController.starPoints, UserData.LoadedInstance.starPoints);
        Assert.Null(MissionData.LoadedInstance.slots[0]);
    }

    [Fact]
    public void EachMissionKindCountsOnlyItsOwnEvent()
    {
        MissionScreen();
        // Pairs each mission kind with every event type it needs; the two kinds that count
        // distance on or under a crate need both a position event and the distance event.
        var own = new (Mission mission, GameEventType[] events)[]
        {
            (new TravelDistanceMission(), new[] { GameEventType.HeroTravelDistance }),
            (new CrateBumpMission(), new[] { GameEventType.CrateBump }),
            (new CrateOverBumpMission(), new[] { GameEventType.CrateOverBump }),
            (new CrateHeightTravelDistanceMission(), new[] { GameEventType.CrateHeightTravelDistance }),
            (new HeroOnCrateTavelDistanceMission(), new[] { GameEventType.HeroOnCrate, GameEventType.HeroTravelDistance }),
            (new HeroUnderCrateTavelDistanceMission(), new[] { GameEventType.HeroUnderCrate, GameEventType.HeroTravelDistance }),
            (new ExpendableHeadStartUsedMission(), new[] { GameEventType.ExpendableHeadStartUsed }),
            (new ExpendableDoubleScoreUsedMission(), new[] { GameEventType.ExpendableDoubleScoreUsed }),
            (new ExpendableResurrectionUsedMission(), new[] { GameEventType.ExpendableResurrectionUsed }),
            (new LocationCompleteMission(), new[] { GameEventType.LocationComplete }),
            (new BonusCollectedMission(), new[] { GameEventType.CollectBonus }),
            (new GamesPlayedMission(), new[] { GameEventType.GameStarted }),
        };
        var all = Enum.GetValues(typeof(GameEventType)).Cast<GameEventType>().ToArray();
        foreach (var (mission, events) in own)
        {
            // A high target keeps each mission from completing, so its progress can be compared
            // with zero.
            mission.conditionTriggersNeeded = 1000;
            // Every event type outside the kind's list is sent with amount 2 and progress must
            // stay 0. Then the kind's own events are sent and progress must rise.
            foreach (var e in all.Where(e => !events.Contains(e))) mission.Notify(e, 2);
            mission.ReEvaluateCondition();
            Assert.True(mission.progress == 0, mission.GetType().Name + " counted another event");
            foreach (var e in events) mission.Notify(e, 2);
            mission.ReEvaluateCondition();
            Assert.True(mission.progress > 0, mission.GetType().Name + " missed its event");
        }
    }

    [Fact]
    public void ProgressIsResetAtGameOverUnlessItIsSaved()
    {
        // Level 12 opens all three slots, so slots 0 and 2 can both be used.
        MissionScreen(level: 12);
        var kept = MissionManager.Instance.slots[0];
        var lost = MissionManager.Instance.slots[2];
        kept.saveProgress = true; kept.progress = 0.5f;
        lost.saveProgress = false; lost.progress = 0.5f;
        // Both the start and the end of a game are called. Only the mission with saveProgress
        // keeps its 0.5 through OnGameOver.
        MissionManager.OnGameStart();
        MissionManager.OnGameOver();
        Assert.Equal(0.5f, kept.progress);
        Assert.Equal(0f, lost.progress);
    }

    [Fact]
    public void TheListCyclesFromItsCycleStartPastItsEnd()
    {
        MissionScreen();
        var list = At<MissionsList>("/Canvas/MissionScreen");
        // The list repeats its entries from cycleStartFrom to its end. For example, Count 20 and
        // cycleStartFrom 12 give a cycle of 8.
        int cycle = list.Count - list.cycleStartFrom;
        var cycled = Enumerable.Range(list.cycleStartFrom, cycle).Select(i => list[i].description).ToList();
        // Every index past Count, across two whole cycles, must give an entry from the cycle,
        // repeat after cycle indexes, and carry num equal to the index plus one.
        for (int i = list.Count; i < list.Count + 2 * cycle; i++)
        {
            Assert.Contains(list[i].description, cycled);
            Assert.Equal(list[i].description, list[i + cycle].description);
            Assert.Equal(i + 1, list[i].num);
        }
        // One full cycle past the end holds each cycled description exactly once.
        Assert.Equal(cycle, Enumerable.Range(list.Count, cycle).Select(i => list[i].description).Distinct().Count());
    }

    [Fact]
    public void TravelledDistanceAdvancesTheRunMission()
    {
        // With spawning off, the first slot is replaced by a distance mission that has a high
        // target and saved progress.
        var gc = Run(level: 2, spawn: false);
        MissionManager.Instance.slots[0] = new TravelDistanceMission { conditionTriggersNeeded = 10000, saveProgress = true };
        Frames(120);
        float travelled = gc.player.transform.position.x;
        // Progress counts metres, so after 120 frames it is close to the hero's x, from 2 below to
        // 1 above.
        Assert.InRange(MissionManager.Instance.slots[0].progress, travelled - 2, travelled + 1);
    }

    [Fact]
    public void ClaimingACompletedMissionInTheMenusPaysItsReward()
    {
        NewSave();
        UserData.LoadedInstance.level = 2;
        // A completed mission is placed in the first slot before the menus load, so the panel
        // shows it with the complete prefab.
        MissionData.LoadedInstance.slots[0] = new GamesPlayedMission { progress = 1, conditionTriggersNeeded = 1, reward = 50 };
        Load("Menus");
        Do("send /Canvas OpenPanel /Canvas/Missions", "frames 3", "click /Canvas/Missions/Slots/MissionComplete(Clone)", "frames 2");
        // Claiming pays its reward of 50, and the slot refills with the play-one-game mission.
        Assert.Equal(50, UserData.LoadedInstance.starPoints);
        Assert.Equal("Play 1 game", At("/Canvas/Missions/Slots").transform.GetChild(0).Find("Description/Text").GetComponent<UnityEngine.UI.Text>().text);
    }
}
