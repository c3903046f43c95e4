/*
 * Accumulates hero travel distance and credits it to progress only if a HeroOnCrate event also
 * arrived since the last ReEvaluateCondition. Both are reset every evaluation, so distance from
 * ticks without that event is discarded.
 */
using UnityEngine;

[System.Serializable]
public class HeroOnCrateTavelDistanceMission : Mission
{
	bool heroOnCrate = false;
	float heroTravelDistance = 0;

	public HeroOnCrateTavelDistanceMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.HeroOnCrate) {
			heroOnCrate = true;
		}
		if (eventType == GameEventType.HeroTravelDistance) {
			heroTravelDistance += value;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		if (heroOnCrate) {
			progress += heroTravelDistance;
		}

		heroOnCrate = false;
		heroTravelDistance = 0;

		if (isComplete) {
			CompleteMission();
		}
	}
}
