/*
 * Builds, once, a fixed table that pairs feature entries (locations, character skins, bounty
 * slots, bonuses and bonus upgrades) with the player level that unlocks them, and answers which of
 * them are open at a given level. GetFeaturesAt merges every entry at or below a level into one
 * struct and keeps it for the next call with the same level. GetFeaturesOnlyAt merges only the
 * entries of exactly that level. Both call initFeatureList first, so callers need no setup step.
 * The first build also hooks the GamecenterController connection event, so on connect the player's
 * current unlocks are reported as achievements through ReportBonusAchievement.
 */
using System.Collections.Generic;
using System.Linq;

public static class GameFeatures
{
    /// <summary>
    /// Level the cached struct was built for. It starts at 0, and because the table's lowest level
    /// is 1, the empty struct set in initFeatureList is already the right answer for level 0.
    /// </summary>
    static int cachedLevel;
    /// <summary>
    /// Result of the last GetFeaturesAt rebuild, returned as is while the requested level equals
    /// cachedLevel.
    /// </summary>
    static FeatureLevelStruct cachedLevelStruct;
    /// <summary>
    /// Maps each single-feature entry to its unlock level. Several entries can share a level: level
    /// 1 has three, and 9, 16, 23 and 27 have two each. It stays null until initFeatureList fills
    /// it, and that null is what lets a first build run.
    /// </summary>
    static Dictionary<FeatureLevelStruct, int> FeatureLevel;

    public static void initFeatureList()
    {
        // Later calls return here, so the table is built and the event handler attached only once.
        if (FeatureLevel != null)
            return;
        // Resets the cache to an empty struct, which matches cachedLevel's starting value of 0.
        cachedLevelStruct = GetInitedStruct();
        Dictionary<FeatureLevelStruct, int> result = new Dictionary<FeatureLevelStruct, int>();
        // Each entry sets one list to one value and leaves the other properties at their defaults.
        // Dictionary.Add throws if a new key compares equal to one already added, under the key
        // type's own equality.
        result.Add(new FeatureLevelStruct() { Locations = new List<Skins>() { Skins.Default } }, 1);
        result.Add(new FeatureLevelStruct() { Locations = new List<Skins>() { Skins.Outdoor } }, 1);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkinDefault } }, 1);
        result.Add(new FeatureLevelStruct() { Slots = new List<BountySlots>() { BountySlots.Slot1 } }, 2);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.DuckRain } }, 3);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin1 } }, 4);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.Jumper } }, 5);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin2 } }, 6);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.Charge } }, 7);
        result.Add(new FeatureLevelStruct() { Slots = new List<BountySlots>() { BountySlots.Slot2 } }, 8);
        // Two bonus upgrades share level 9, so GetFeaturesOnlyAt(9) merges both of them.
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.DuckRain } }, 9);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.Charge } }, 9);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin3 } }, 10);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.Cryolator } }, 11);
        result.Add(new FeatureLevelStruct() { Slots = new List<BountySlots>() { BountySlots.Slot3 } }, 12);
        result.Add(new FeatureLevelStruct() { Locations = new List<Skins>() { Skins.LoadingBay } }, 13);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin4 } }, 14);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.FiftyCent } }, 15);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.Cryolator } }, 16);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.Jumper } }, 16);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin5 } }, 17);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.Midas } }, 18);
        result.Add(new FeatureLevelStruct() { Locations = new List<Skins>() { Skins.OilIndustry } }, 19);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin6 } }, 20);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.Moonwalk } }, 21);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin7 } }, 22);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.Midas } }, 23);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.FiftyCent } }, 23);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.Gravity } }, 24);
        result.Add(new FeatureLevelStruct() { Locations = new List<Skins>() { Skins.Port } }, 25);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin8 } }, 26);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.Gravity } }, 27);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.Moonwalk } }, 27);
        result.Add(new FeatureLevelStruct() { Bonuses = new List<Bonus>() { Bonus.BlackHole } }, 28);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin9 } }, 29);
        result.Add(new FeatureLevelStruct() { BonusUpgrades1 = new List<Bonus>() { Bonus.BlackHole } }, 30);
        result.Add(new FeatureLevelStruct() { CharSkins = new List<CharSkinSlots>() { CharSkinSlots.CharSkin10 } }, 31);
        // Assigned only after the table is complete, so the null guard above sees either no table
        // or the full table.
        FeatureLevel = result;
        // Runs only inside the guarded build, so ReportAchievements is attached a single time
        // however often initFeatureList is called.
        GamecenterController.Instance.OnConnected += ReportAchievements;
    }
    /// <summary>
    /// Reads the saved player level, collects everything unlocked up to it and reports the matching
    /// achievements at 100. At level 12, for example, the bonuses DuckRain, Jumper, Charge and
    /// Cryolator are reported, and Slot3 (unlocked at 12) also triggers the slots achievement.
    /// </summary>
    static void ReportAchievements()
    {
        var features = GetFeaturesAt(UserData.LoadedInstance.level);

        foreach (var bonus in features.Bonuses)
            ReportBonusAchievement(bonus);
        // Only the third slot earns an achievement; Slot1 and Slot2 are skipped.
        foreach (var slot in features.Slots)
            if (slot == BountySlots.Slot3)
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_missions_slots, 100);
    }

    /// <summary>
    /// Returns a struct whose five lists are all created empty, so merging into it and iterating
    /// its lists start from non-null lists.
    /// </summary>
    private static FeatureLevelStruct GetInitedStruct()
    {
        return new FeatureLevelStruct()
        {
            Bonuses = new List<Bonus>(),
            Locations = new List<Skins>(),
            BonusUpgrades1 = new List<Bonus>(),
            Slots = new List<BountySlots>(),
            CharSkins = new List<CharSkinSlots>()
        };
    }

    /// <summary>
    /// Returns everything unlocked at or below level, rebuilding only when level differs from
    /// cachedLevel. For example, level 2 yields the locations Default and Outdoor, the skin
    /// CharSkinDefault and the bounty slot Slot1.
    /// </summary>
    public static FeatureLevelStruct GetFeaturesAt(int level)
    {
        initFeatureList();
        // On a fresh cache, level 0 skips the rebuild and gets the empty struct. A negative level
        // rebuilds into an empty struct, since no entry is at or below it.
        if (level != cachedLevel)
        {            
            cachedLevel = level;
            // Starts from a fresh empty struct rather than from the previous result, so moving to
            // a lower level drops the features of the higher one.
            cachedLevelStruct = GetInitedStruct();
            // The table is filtered by unlock level and copied to an array before each entry is
            // merged in.
            var fs = FeatureLevel
                .Where((fl) => fl.Value <= level).Select((fl) => fl.Key).ToArray();
            foreach (var struc in fs)
                cachedLevelStruct.Merge(struc);
        }
        return cachedLevelStruct;
    }
    /// <summary>
    /// Returns only what unlocks at exactly level, built fresh on each call and never cached. Level
    /// 16 gives the Cryolator and Jumper bonus upgrades; a level with no entries, such as 32, gives
    /// the empty struct.
    /// </summary>
    public static FeatureLevelStruct GetFeaturesOnlyAt(int level)
    {
        initFeatureList();
        var features = GetInitedStruct();
        if (FeatureLevel != null)
            foreach (var struc in FeatureLevel
                .Where((fl) => fl.Value == level).Select((fl) => fl.Key))
                features.Merge(struc);
        return features;
    }

    /// <summary>
    /// Maps a bonus to its achievement and reports it at 100. Each of the nine bonuses in the table
    /// has a case; any other value matches no case and reports nothing.
    /// </summary>
    public static void ReportBonusAchievement(Bonus bonus)
    {
        switch (bonus)
        {
            case Bonus.DuckRain:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_duck, 100);
                break;
            case Bonus.Jumper:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_jordan, 100);
                break;
            case Bonus.Charge:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_beer, 100);
                break;
            case Bonus.Cryolator:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_canadian, 100);
                break;
            case Bonus.FiftyCent:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_swag, 100);
                break;
            case Bonus.Midas:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_midas, 100);
                break;
            case Bonus.Moonwalk:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_crazy, 100);
                break;
            case Bonus.Gravity:
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_fairy, 100);
                break;
            // BlackHole is the last bonus in the table (level 28), so it reports
            // Achievement_mood_all as well as its own achievement.
            case Bonus.BlackHole:

                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_mib, 100);
                GamecenterController.Instance.ReportAchievment(
                    GamecenterController.Instance.Achievement_mood_all, 100);
                break;
        }
    }
}
