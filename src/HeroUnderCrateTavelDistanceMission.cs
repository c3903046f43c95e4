/*
 * Adds buffered hero travel distance to progress only for evaluation ticks in which a
 * HeroUnderCrate event was also received. The flag and distance reset each tick, so distance
 * without the event is dropped.
 */
using UnityEngine;

[System.Serializable]
public class HeroUnderCrateTavelDistanceMission : Mission
{
	bool heroUnderCrate = false;
	float heroTravelDistance = 0;

	public HeroUnderCrateTavelDistanceMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.HeroUnderCrate) {
			heroUnderCrate = true;
		}

		if (eventType == GameEventType.HeroTravelDistance) {
			heroTravelDistance += value;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		if (heroUnderCrate) {
			progress += heroTravelDistance;
		}

		heroUnderCrate = false;
		heroTravelDistance = 0;

		if (isComplete) {
			CompleteMission();
		}
	}
}
