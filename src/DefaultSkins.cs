/*
 * Builds the skin table on first use and hands back the same dictionary afterwards: five skins
 * unlock by level slot and two for coins (15000 and 25000). None has no entry, so getSkin(None)
 * gives null. ReportSkinUnlockAchievement reports the skin's own achievement, then the first-skin
 * one, then the all-skins one once every table key is unlocked.
 */
using System.Collections.Generic;
using System.Linq;

// the skin table
public static class DefaultSkins
{
	static Dictionary<DefaultSkinNames, DefaultSkinData> skins;

	public static Dictionary<DefaultSkinNames, DefaultSkinData> getSkins()
	{
		if (skins == null) {
			skins = new Dictionary<DefaultSkinNames, DefaultSkinData>() {
				{ DefaultSkinNames.Dafault, new DefaultSkinData() { path = "Phil", unlockType = DefaultSkinData.UnlockType.Level, levelUnlockName = CharSkinSlots.CharSkinDefault } },
				{ DefaultSkinNames.friday, new DefaultSkinData() { path = "PhilFriday", unlockType = DefaultSkinData.UnlockType.Level, levelUnlockName = CharSkinSlots.CharSkin1 } },
				{ DefaultSkinNames.brba, new DefaultSkinData() { path = "PhilBrba", unlockType = DefaultSkinData.UnlockType.Level, levelUnlockName = CharSkinSlots.CharSkin2 } },
				{ DefaultSkinNames.mariachi, new DefaultSkinData() { path = "PhilMariachi", unlockType = DefaultSkinData.UnlockType.Level, levelUnlockName = CharSkinSlots.CharSkin3 } },
				{ DefaultSkinNames.vegas, new DefaultSkinData() { path = "PhilVegas", unlockType = DefaultSkinData.UnlockType.Level, levelUnlockName = CharSkinSlots.CharSkin4 } },
				{ DefaultSkinNames.alaska, new DefaultSkinData() { path = "PhilAlaska", unlockType = DefaultSkinData.UnlockType.Money, moneyCost = 15000 } },
				{ DefaultSkinNames.bagpiper, new DefaultSkinData() { path = "PhilBagpiper", unlockType = DefaultSkinData.UnlockType.Money, moneyCost = 25000 } },
			};
		}
		return skins;
	}

	public static DefaultSkinData? getSkin(DefaultSkinNames name)
	{
		DefaultSkinData data;
		if (getSkins().TryGetValue(name, out data)) {
			return data;
		}
		return null;
	}

	public static void ReportSkinUnlockAchievement(DefaultSkinNames name)
	{
		GamecenterController gc = GamecenterController.Instance;
		switch (name) {
			case DefaultSkinNames.friday: gc.ReportAchievment(gc.Achievement_skin_friday); break;
			case DefaultSkinNames.brba: gc.ReportAchievment(gc.Achievement_skin_brba); break;
			case DefaultSkinNames.mariachi: gc.ReportAchievment(gc.Achievement_skin_mariachi); break;
			case DefaultSkinNames.vegas: gc.ReportAchievment(gc.Achievement_skin_vegas); break;
			case DefaultSkinNames.alaska: gc.ReportAchievment(gc.Achievement_skin_alaska); break;
			case DefaultSkinNames.bagpiper: gc.ReportAchievment(gc.Achievement_skin_bagpiper); break;
			default: return; // the starting skin is no unlock
		}
		// Reached for every skin except the starting one, so the first-skin achievement is
		// reported again on each later unlock.
		gc.ReportAchievment(gc.Achievement_skin_first);

		// Every key, Dafault included, must be in unlockedSkins; if the starting skin is not
		// listed there, this is never reported.
		if (getSkins().Keys.All(s => UserData.LoadedInstance.unlockedSkins.Contains(s))) {
			gc.ReportAchievment(gc.Achievement_skin_all);
		}
	}
}
