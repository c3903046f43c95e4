/*
 * Chooses and buys skins for the menus and records which location look is current. ChooseSkin and
 * BuySkin both change the loaded user data, make every BuySkinSlot in the scene refresh, and save.
 * ChooseSkin also reloads the player's skeleton when a GameController exists, and ChangeSkin only
 * stores the location.
 */
using System.Linq;
using UnityEngine;

public class SkinManager : MonoBehaviour
{
	public static SkinManager Instance { get; private set; }

	// the location whose look what is spawned from now on takes
	public static Skins CurrentLocation { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	// the slot of the chosen skin; the plain skeleton (None) shows as the starting skin
	public BuySkinSlot ChoosenSkinSlot
	{
		get {
			var slots = FindObjectsOfType<BuySkinSlot>();
			// A selected None shows as the Dafault slot; when no slot matches, the result is null.
			DefaultSkinNames chosen = UserData.LoadedInstance.selectedSkin == DefaultSkinNames.None ? DefaultSkinNames.Dafault : UserData.LoadedInstance.selectedSkin;
			return slots.FirstOrDefault(s => s.skinName == chosen);
		}
	}

	public void ChooseSkin(BuySkinSlot slot)
	{
		UserData.LoadedInstance.selectedSkin = slot.skinName;
		RefreshSlots();

		if (GameController.Instance) {
			GameController.Instance.player.LoadIrregularDefaultSkeleton(slot.skinName);
		}

		UserDataStorage.Instance.SaveData();
	}

	public void BuySkin(BuySkinSlot slot)
	{
		int cost = slot.skinData.moneyCost;
		// Equal points are enough: 15000 points buy a 15000 skin and leave 0. With fewer, the
		// money modal opens and nothing is spent.
		if (UserData.LoadedInstance.starPoints < cost) {
			ModalController.Instance.ShowModalMoney(slot.GetComponentInParent<CanvasGroup>());
			return;
		}

		UserData.LoadedInstance.starPoints -= cost;
		if (!UserData.LoadedInstance.unlockedSkins.Contains(slot.skinName)) {
			UserData.LoadedInstance.unlockedSkins.Add(slot.skinName);
		}
		AnalyticsController.LogSpentCredits("Skin_" + slot.skinName, cost);
		DefaultSkins.ReportSkinUnlockAchievement(slot.skinName);
		MenuSoundManager.PlaySound(SoundType.MenuClaimReward);
		RefreshSlots();

		UserDataStorage.Instance.SaveData();
	}

	void RefreshSlots()
	{
		foreach (BuySkinSlot s in FindObjectsOfType<BuySkinSlot>()) {
			s.RefreshView();
		}
	}

	public static void ChangeSkin(Skins location, bool immediately)
	{
		CurrentLocation = location;
		Debug.Log("Location skin: " + location + (immediately ? " (at once)" : ""));
	}
}
