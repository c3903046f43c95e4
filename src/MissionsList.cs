/*
 * Defines the mission catalogue, a hand-written table of 85 rows, each pairing a mission kind with
 * its target, reward, skip penalty, localization key and icon name. The indexer turns any
 * non-negative sequence index into a newly built Mission. It maps the row's kind through a name
 * table to a class that is created by reflection. Indices past the end of the table wrap around a
 * tail loop that starts at cycleStartFrom, so the sequence never runs out. The table is filled
 * once, on whichever of Awake or OnEnable runs first, and both the indexer and Count read it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Kinds of mission a catalogue row can name. The code here uses a value only as a key into
/// MissionsDictionary, so a new value needs a matching entry there, or GetMissionByIndex throws
/// KeyNotFoundException for rows of that kind.
/// </summary>
public enum MissionName
{
    /// <summary>
    /// In the table its targets run from 150 to 3200.
    /// </summary>
    HeroTravelDistance,
    CrateBump,
    CrateOverBump,
    CrateHeightTravelDistance,
    HeroOnCrateTavelDistance,
    HeroUnderCrateTavelDistance,
    /// <summary>
    /// Each of the three Expendable kinds appears exactly once in the table, with a target of 1 and
    /// saveProgress false.
    /// </summary>
    ExpendableHeadStartUsed,
    ExpendableDoubleScoreUsed,
    ExpendableResurrectionUsed,
    LocationComplete,
    BonusCollected,
    /// <summary>
    /// Only the table's first row uses this kind, with a target of 1.
    /// </summary>
    GamesPlayed
}

public class MissionsList : MonoBehaviour
{
    /// <summary>
    /// Awake and OnEnable both call InitMissions on activation. This flag makes every call after
    /// the first return at once instead of rebuilding the same list.
    /// </summary>
    bool inited = false;

    /// <summary>
    /// Maps each MissionName to the name of the class that implements it. GetMissionByIndex
    /// resolves the string with Type.GetType, so it must match a class name exactly. Renaming a
    /// class without updating it here breaks every mission of that kind at run time, not at compile
    /// time.
    /// </summary>
    readonly Dictionary<MissionName, string> MissionsDictionary = new Dictionary<MissionName, string>()
    {
        {MissionName.HeroTravelDistance, "TravelDistanceMission"},
        {MissionName.CrateBump, "CrateBumpMission"},
        {MissionName.CrateOverBump, "CrateOverBumpMission"},
        {MissionName.CrateHeightTravelDistance, "CrateHeightTravelDistanceMission"},
        {MissionName.HeroOnCrateTavelDistance, "HeroOnCrateTavelDistanceMission"},
        {MissionName.HeroUnderCrateTavelDistance, "HeroUnderCrateTavelDistanceMission"},

        {MissionName.ExpendableHeadStartUsed, "ExpendableHeadStartUsedMission"},
        {MissionName.ExpendableDoubleScoreUsed, "ExpendableDoubleScoreUsedMission"},
        {MissionName.ExpendableResurrectionUsed, "ExpendableResurrectionUsedMission"},

        {MissionName.LocationComplete, "LocationCompleteMission"},

        {MissionName.BonusCollected, "BonusCollectedMission"},

        {MissionName.GamesPlayed, "GamesPlayedMission"},
    };

    /// <summary>
    /// Table position where the repeating tail begins. Indices below Count map straight to rows,
    /// and from Count on only rows cycleStartFrom to Count - 1 are replayed. It must stay below
    /// Count: with 85 rows, a value of 85 makes the modulus divisor zero and GetMissionByIndex
    /// throws DivideByZeroException. As a public field, a value set on the component in the
    /// Inspector replaces 44.
    /// </summary>
    public int cycleStartFrom = 44;

    /// <summary>
    /// One catalogue row. It is Serializable so Unity can show and store the Missions list on the
    /// component, but InitMissions replaces that list, so row values edited in the Inspector are
    /// overwritten at initialization.
    /// </summary>
    [Serializable]
    public struct MissionStruct
    {
        /// <summary>
        /// Picks the implementing class through MissionsDictionary; many rows share a kind with
        /// different targets and rewards.
        /// </summary>
        public MissionName MissionName;
        /// <summary>
        /// Copied to Mission.saveProgress. MissionViewInProgress shows the "progress / target" text
        /// only when it is true.
        /// </summary>
        public bool saveProgress;

        /// <summary>
        /// Copied to Mission.reward and shown as the reward text in the slot view.
        /// </summary>
        public int reward;
        /// <summary>
        /// Copied to Mission.penalty, which the slot view shows as the skip fee. Some rows set it
        /// to one and a half times reward (250 and 375), others do not (1500 and 525). Nothing here
        /// derives one from the other, so both are edited by hand.
        /// </summary>
        public int penalty;
        /// <summary>
        /// Copied to Mission.conditionTriggersNeeded. The slot view prints it as the denominator of
        /// its progress text, e.g. "12 / 420".
        /// </summary>
        public float conditionTriggersNeeded;

        /// <summary>
        /// A localization key, not display text; the slot view passes it to
        /// LanguageManager.GetTextValue. Each key ends in the row's zero-based position plus one.
        /// </summary>
        public string description;
        /// <summary>
        /// Sprite name loaded from Sprites/MissionIcons/ via Resources.Load. Rows of the same kind
        /// reuse the same name here.
        /// </summary>
        public string icon;
    }

    /// <summary>
    /// Positions in this list matter, because an index maps to the row at that position and the
    /// wrap-around maps onto positions from cycleStartFrom on. Inserting or removing a row shifts
    /// which mission every later index produces and changes the loop length.
    /// </summary>
    public List<MissionStruct> Missions;

    /// <summary>
    /// On first activation Awake runs before OnEnable, so this call does the build and the OnEnable
    /// call that follows returns at once.
    /// </summary>
    void Awake()
    {
        InitMissions();
    }

    /// <summary>
    /// Repeats the call on every enable; once the table is built, the guard returns immediately.
    /// </summary>
    void OnEnable()
    {
        InitMissions();
    }

    /// <summary>
    /// Replaces Missions with the hard-coded table and sets inited only after the new list is
    /// assigned.
    /// </summary>
    void InitMissions()
    {
        if(inited)
        {
            return;
        }

        // The list is built from literals, not loaded, so any tuning of targets, rewards or
        // penalties happens in this code. Rows 44 to 84 (zero-based) form the tail that repeats
        // without end, so changes there also affect every index from 85 on.
        Missions = new List<MissionStruct>()
        {
            new MissionStruct()
            {
                // Row 0, the mission index 0 yields, and the only GamesPlayed row. Description
                // keys count from 1, so row n carries key suffix n + 1; row 84 carries suffix 85.
                MissionName = MissionName.GamesPlayed,
                saveProgress = true,
                reward = 50,
                penalty = 75,
                conditionTriggersNeeded = 1,
                icon = "play_games",
                description = "Menu.Missions.MissionDesc.1",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 250,
                penalty = 375,
                conditionTriggersNeeded = 10,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.2",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = true,
                reward = 350,
                penalty = 525,
                conditionTriggersNeeded = 420,
                icon = "run",
                description = "Menu.Missions.MissionDesc.3",
            },
            new MissionStruct()
            {
                MissionName = MissionName.ExpendableResurrectionUsed,
                saveProgress = false,
                reward = 550,
                penalty = 525,
                conditionTriggersNeeded = 1,
                icon = "consumable",
                description = "Menu.Missions.MissionDesc.4",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = true,
                reward = 350,
                penalty = 525,
                conditionTriggersNeeded = 20,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.5",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = false,
                reward = 550,
                penalty = 825,
                conditionTriggersNeeded = 150,
                icon = "run",
                description = "Menu.Missions.MissionDesc.6",
            },
            new MissionStruct()
            {
                MissionName = MissionName.ExpendableHeadStartUsed,
                saveProgress = false,
                reward = 1500,
                penalty = 525,
                conditionTriggersNeeded = 1,
                icon = "consumable",
                description = "Menu.Missions.MissionDesc.7",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = true,
                reward = 725,
                penalty = 1090,
                conditionTriggersNeeded = 10,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.8",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = false,
                reward = 800,
                penalty = 1200,
                conditionTriggersNeeded = 7,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.9",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 725,
                penalty = 1090,
                conditionTriggersNeeded = 6000,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.10",
            },
            new MissionStruct()
            {
                MissionName = MissionName.ExpendableDoubleScoreUsed,
                saveProgress = false,
                reward = 3000,
                penalty = 525,
                conditionTriggersNeeded = 1,
                icon = "consumable",
                description = "Menu.Missions.MissionDesc.11",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = true,
                reward = 1100,
                penalty = 1650,
                conditionTriggersNeeded = 1,
                icon = "location",
                description = "Menu.Missions.MissionDesc.12",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = false,
                reward = 1125,
                penalty = 1690,
                conditionTriggersNeeded = 10,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.13",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = true,
                reward = 1175,
                penalty = 1765,
                conditionTriggersNeeded = 4,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.14",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = false,
                reward = 1150,
                penalty = 1725,
                conditionTriggersNeeded = 20,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.15",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = true,
                reward = 1250,
                penalty = 1875,
                conditionTriggersNeeded = 1460,
                icon = "run",
                description = "Menu.Missions.MissionDesc.16",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = true,
                reward = 850,
                penalty = 1275,
                conditionTriggersNeeded = 10,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.17",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = false,
                reward = 1200,
                penalty = 1800,
                conditionTriggersNeeded = 10,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.18",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = true,
                reward = 1700,
                penalty = 2550,
                conditionTriggersNeeded = 2,
                icon = "location",
                description = "Menu.Missions.MissionDesc.19",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = true,
                reward = 950,
                penalty = 1425,
                conditionTriggersNeeded = 50,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.20",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 975,
                penalty = 1465,
                conditionTriggersNeeded = 40,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.21",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = false,
                reward = 1900,
                penalty = 2850,
                conditionTriggersNeeded = 520,
                icon = "run",
                description = "Menu.Missions.MissionDesc.22",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 1025,
                penalty = 1540,
                conditionTriggersNeeded = 8600,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.23",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = true,
                reward = 2125,
                penalty = 3190,
                conditionTriggersNeeded = 120,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.24",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = false,
                reward = 1325,
                penalty = 1990,
                conditionTriggersNeeded = 5,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.25",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = false,
                reward = 2025,
                penalty = 3040,
                conditionTriggersNeeded = 20,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.26",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = true,
                reward = 1150,
                penalty = 1725,
                conditionTriggersNeeded = 4,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.27",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = true,
                reward = 2375,
                penalty = 3565,
                conditionTriggersNeeded = 2800,
                icon = "run",
                description = "Menu.Missions.MissionDesc.28",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = false,
                reward = 1400,
                penalty = 2100,
                conditionTriggersNeeded = 20,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.29",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = true,
                reward = 1575,
                penalty = 2365,
                conditionTriggersNeeded = 2,
                icon = "location",
                description = "Menu.Missions.MissionDesc.30",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = false,
                reward = 2900,
                penalty = 4350,
                conditionTriggersNeeded = 40,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.31",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 2000,
                penalty = 3000,
                conditionTriggersNeeded = 16700,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.32",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = false,
                reward = 3000,
                penalty = 4500,
                conditionTriggersNeeded = 2,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.33",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 80,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.34",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 50,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.35",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 100,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.36",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = false,
                reward = 2975,
                penalty = 4465,
                conditionTriggersNeeded = 1,
                icon = "location",
                description = "Menu.Missions.MissionDesc.37",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 160,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.38",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 2400,
                icon = "run",
                description = "Menu.Missions.MissionDesc.39",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = false,
                reward = 2500,
                penalty = 3750,
                conditionTriggersNeeded = 30,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.40",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = false,
                reward = 2525,
                penalty = 3790,
                conditionTriggersNeeded = 20,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.41",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 9,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.42",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = false,
                reward = 2600,
                penalty = 3900,
                conditionTriggersNeeded = 10,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.43",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 17200,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.44",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 50,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.45",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = true,
                reward = 2575,
                penalty = 3865,
                conditionTriggersNeeded = 3,
                icon = "location",
                description = "Menu.Missions.MissionDesc.46",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 2,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.47",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 40,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.48",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 30,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.49",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 3200,
                icon = "run",
                description = "Menu.Missions.MissionDesc.50",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 20,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.51",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 17200,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.52",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 50,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.53",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 100,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.54",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 7,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.55",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 10,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.56",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 80,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.57",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 980,
                icon = "run",
                description = "Menu.Missions.MissionDesc.58",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 5200,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.59",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 120,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.60",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = false,
                reward = 4475,
                penalty = 6715,
                conditionTriggersNeeded = 1,
                icon = "location",
                description = "Menu.Missions.MissionDesc.61",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 30,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.62",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 2400,
                icon = "run",
                description = "Menu.Missions.MissionDesc.63",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 20,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.64",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 160,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.65",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 7,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.66",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 30,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.67",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 23000,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.68",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = false,
                reward = 3350,
                penalty = 5025,
                conditionTriggersNeeded = 1,
                icon = "location",
                description = "Menu.Missions.MissionDesc.69",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 110,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.70",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 730,
                icon = "run",
                description = "Menu.Missions.MissionDesc.71",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 10,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.72",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = true,
                reward = 2575,
                penalty = 3865,
                conditionTriggersNeeded = 3,
                icon = "location",
                description = "Menu.Missions.MissionDesc.73",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 100,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.74",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 50,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.75",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 80,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.76",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 7000,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.77",
            },
            new MissionStruct()
            {
                MissionName = MissionName.BonusCollected,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 2,
                icon = "booster",
                description = "Menu.Missions.MissionDesc.78",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateOverBump,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 30,
                icon = "crates_roof",
                description = "Menu.Missions.MissionDesc.79",
            },
            new MissionStruct()
            {
                MissionName = MissionName.LocationComplete,
                saveProgress = false,
                reward = 4475,
                penalty = 6715,
                conditionTriggersNeeded = 1,
                icon = "location",
                description = "Menu.Missions.MissionDesc.80",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroUnderCrateTavelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 100,
                icon = "run_undercrates",
                description = "Menu.Missions.MissionDesc.81",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateBump,
                saveProgress = true,
                reward = 2750,
                penalty = 4125,
                conditionTriggersNeeded = 110,
                icon = "crates_throw",
                description = "Menu.Missions.MissionDesc.82",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroTravelDistance,
                saveProgress = false,
                reward = 2700,
                penalty = 4050,
                conditionTriggersNeeded = 730,
                icon = "run",
                description = "Menu.Missions.MissionDesc.83",
            },
            new MissionStruct()
            {
                MissionName = MissionName.CrateHeightTravelDistance,
                saveProgress = true,
                reward = 2075,
                penalty = 3115,
                conditionTriggersNeeded = 17200,
                icon = "crates_distance",
                description = "Menu.Missions.MissionDesc.84",
            },
            new MissionStruct()
            {
                MissionName = MissionName.HeroOnCrateTavelDistance,
                saveProgress = false,
                reward = 3575,
                penalty = 5365,
                conditionTriggersNeeded = 50,
                icon = "run_oncrates",
                description = "Menu.Missions.MissionDesc.85",
            },
        };

        // Marks the table as built so later Awake or OnEnable calls skip the rebuild.
        inited = true;
    }

    /// <summary>
    /// Read-only indexer that accepts any non-negative index, including ones past Count. Each read
    /// builds a new Mission, so two reads of the same index return separate objects.
    /// </summary>
    public Mission this[int key] { get { return GetMissionByIndex(key); } }
    /// <summary>
    /// Number of table rows, not a limit on the indexer, which wraps indices beyond it.
    /// </summary>
    public int Count { get { return Missions.Count; } }

    /// <summary>
    /// Turns a sequence index into a configured Mission. It picks a row, directly or through the
    /// wrap, resolves the row's kind to a class name, creates that class by reflection and copies
    /// the row's values onto it.
    /// </summary>
    Mission GetMissionByIndex(int index)
    {
        int missionStructIndex = index;
        // Only indices at or beyond Count are remapped. A negative index goes straight to Missions
        // and throws ArgumentOutOfRangeException.
        if(index>=Missions.Count)
        {
            // Wraps into the tail by subtracting the loop start, taking the remainder by the loop
            // length and adding the start back. With 85 rows and cycleStartFrom 44 the loop is 41
            // rows long. Index 85 gives 41 % 41 = 0, so row 44; index 100 gives 56 % 41 = 15, so
            // row 59. Index 125 gives row 84, and index 126 wraps to row 44 again.
            missionStructIndex = (index - cycleStartFrom) % (Missions.Count - cycleStartFrom) + cycleStartFrom;
        }

        // MissionStruct is a value type, so this is a copy; changing it would not alter the table.
        var missionStruct = Missions[missionStructIndex];
        // Throws KeyNotFoundException if the row's kind has no entry in the dictionary.
        string missionClassName = MissionsDictionary[missionStruct.MissionName];

        // Given a name that is not assembly-qualified, Type.GetType searches only the calling
        // assembly and the core library, and the name must be the type's full name. Otherwise it
        // returns null, and the next line throws ArgumentNullException.
        Type missionType = Type.GetType(missionClassName);
        // The class needs a public parameterless constructor and must derive from Mission.
        // Otherwise Activator throws MissingMethodException or the cast throws
        // InvalidCastException.
        Mission newMission = (Mission)Activator.CreateInstance(missionType);

        // Copies the row's values onto the new object; its other fields keep whatever the class
        // itself sets.
        newMission.reward = missionStruct.reward;
        newMission.penalty = missionStruct.penalty;
        newMission.conditionTriggersNeeded = missionStruct.conditionTriggersNeeded;
        newMission.saveProgress = missionStruct.saveProgress;
        // Stores the localization key; the slot view does the translation later.
        newMission.description = missionStruct.description;

        // Numbered from the sequence index, not the row. Index 85 reuses row 44 but gets num 86,
        // so numbers keep rising while content repeats. The slot view quotes num in its
        // missing-icon warning.
        newMission.num = index + 1;

        // choosing icon according to mission type
        newMission.iconName = missionStruct.icon;

        // The table keeps no reference to the returned object; the caller alone holds it.
        return newMission;
    }
}
