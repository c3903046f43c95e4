/*
 * Counts evaluation ticks in which an ExpendableDoubleScoreUsed event arrived. Several events
 * between two ReEvaluateCondition calls add only 1 to progress, and completion fires on reaching
 * the target.
 */
using UnityEngine;

[System.Serializable]
public class ExpendableDoubleScoreUsedMission : Mission
{
	bool used = false;

	public ExpendableDoubleScoreUsedMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.ExpendableDoubleScoreUsed) {
			used = true;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		if (used) {
			progress += 1;
		}

		used = false;

		if (isComplete) {
			CompleteMission();
		}
	}
}
