/*
 * Adds 1 to progress for each evaluation that follows at least one ExpendableHeadStartUsed event;
 * repeats before the same evaluation count once, and the flag then clears.
 */
using UnityEngine;

[System.Serializable]
public class ExpendableHeadStartUsedMission : Mission
{
	bool used = false;

	public ExpendableHeadStartUsedMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.ExpendableHeadStartUsed) {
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
