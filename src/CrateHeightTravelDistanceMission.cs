/*
 * Sums CrateHeightTravelDistance values as floats, with no truncation, and adds the sum to
 * progress on each ReEvaluateCondition. The mission completes once progress reaches
 * conditionTriggersNeeded.
 */
using UnityEngine;

[System.Serializable]
public class CrateHeightTravelDistanceMission : Mission
{
	float cratesDistance = 0;

	public CrateHeightTravelDistanceMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.CrateHeightTravelDistance) {
			cratesDistance += value;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		progress += cratesDistance;
		cratesDistance = 0;

		if (isComplete) {
			CompleteMission();
		}
	}
}
