/*
 * Holds the single active pickup bonus and the two boosters in static state for other code to
 * read. PickUpBonus expires any active bonus, runs the new one's onPickup and onActive, and starts
 * a one-shot timer that calls ExpireCurrentBonus after its ActiveTime; an early expiry stops that
 * timer. The static methods go through Instance, so a BonusManager must have woken first, and its
 * Awake resets all static state. InitExpendables offers the boosters; double score stays on until
 * ResetExpendableFlags, head start only for headStartTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusManager : MonoBehaviour
{
	public static BonusManager Instance { get; private set; }

	// never null: None when no bonus is active
	public static IBonus currentBonus = new None();

	// double score booster: points doubled
	public static bool IsScoreMultiplierActive;
	// head start booster: pits are ignored
	public static bool IsScoreHeadStartActive;

	// the boosters offered at a run's start
	public GameObject headStartOffer;
	public GameObject doubleScoreOffer;
	public GameObject headStartEffect;
	public float headStartTime = 5f;

	private Coroutine expireCoroutine;
	private Coroutine headStartCoroutine;

	void Awake()
	{
		Instance = this;
		currentBonus = new None();
		IsScoreMultiplierActive = false;
		IsScoreHeadStartActive = false;
	}

	// a bonus unlocked at the player's level
	public static IBonus BonusRoll()
	{
		List<Bonus> bonuses = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).Bonuses;
		if (bonuses.Count == 0) {
			return new None();
		}

		// Random.Range with int bounds excludes the upper bound, so each list entry is equally
		// likely; a bonus listed twice is twice as likely.
		switch (bonuses[Random.Range(0, bonuses.Count)]) {
			case Bonus.DuckRain: return new DuckRain();
			case Bonus.Jumper: return new Jumper();
			case Bonus.Charge: return new Charge();
			case Bonus.Cryolator: return new Cryolator();
			case Bonus.FiftyCent: return new FiftyCent();
			case Bonus.Midas: return new Midas();
			case Bonus.Moonwalk: return new Moonwalk();
			case Bonus.Gravity: return new Gravity();
			case Bonus.BlackHole: return new BlackHole();
			default: return new None();
		}
	}

	public static void PickUpBonus(IBonus bonus)
	{
		// An empty roll is ignored, leaving any active bonus and its timer running.
		if (bonus.Id == Bonus.None) {
			return;
		}

		ExpireCurrentBonus();

		currentBonus = bonus;
		bonus.onPickup();
		bonus.onActive();
		Debug.Log("Bonus " + bonus.Id + " " + bonus.CutsceneName + " for " + bonus.ActiveTime + "s");
		NotificationManager.Notify(GameEventType.CollectBonus, 1f);

		Instance.expireCoroutine = Instance.StartCoroutine(Timer.Start(bonus.ActiveTime, false, ExpireCurrentBonus));
	}

	public static void ExpireCurrentBonus()
	{
		if (currentBonus.Id == Bonus.None) {
			return;
		}

		if (Instance.expireCoroutine != null) {
			Instance.StopCoroutine(Instance.expireCoroutine);
			Instance.expireCoroutine = null;
		}

		IBonus expired = currentBonus;
		// The current bonus is cleared before onExpire runs, so an ExpireCurrentBonus reached from
		// onExpire returns at once.
		currentBonus = new None();
		expired.onExpire();
		GameController.Instance.player.triggerInvulnerability();
	}

	public void InitExpendables()
	{
		ResetExpendableFlags();
		headStartOffer.SetActive(UpgradeData.LoadedInstance.headStart.IsAvailable());
		doubleScoreOffer.SetActive(UpgradeData.LoadedInstance.doubleScore.IsAvailable());
	}

	public void UseHeadStart()
	{
		// Does nothing while a head start runs or none is available, so only a real use is saved.
		if (IsScoreHeadStartActive || !UpgradeData.LoadedInstance.headStart.IsAvailable()) {
			return;
		}

		UpgradeData.LoadedInstance.headStart.Use();
		IsScoreHeadStartActive = true;
		headStartOffer.SetActive(false);
		headStartEffect.SetActive(true);
		headStartCoroutine = StartCoroutine(Timer.Start(headStartTime, false, EndHeadStart));

		NotificationManager.Notify(GameEventType.ExpendableHeadStartUsed, 0f);
		UserDataStorage.Instance.SaveData();
	}

	public void UseDoubleScore()
	{
		if (IsScoreMultiplierActive || !UpgradeData.LoadedInstance.doubleScore.IsAvailable()) {
			return;
		}

		UpgradeData.LoadedInstance.doubleScore.Use();
		IsScoreMultiplierActive = true;
		doubleScoreOffer.SetActive(false);

		NotificationManager.Notify(GameEventType.ExpendableDoubleScoreUsed, 0f);
		UserDataStorage.Instance.SaveData();
	}

	void EndHeadStart()
	{
		IsScoreHeadStartActive = false;
		headStartEffect.SetActive(false);
	}

	public void HideExpendables()
	{
		headStartOffer.SetActive(false);
		doubleScoreOffer.SetActive(false);
	}

	public void ResetExpendableFlags()
	{
		// A head start that is still timing is stopped, so its timer cannot end a later head
		// start.
		if (headStartCoroutine != null) {
			StopCoroutine(headStartCoroutine);
			headStartCoroutine = null;
		}
		EndHeadStart();
		IsScoreMultiplierActive = false;
	}
}
