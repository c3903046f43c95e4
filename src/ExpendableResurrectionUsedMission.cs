/*
 * A flag set by ExpendableResurrectionUsed events turns into 1 progress per ReEvaluateCondition
 * call. The flag is then cleared, and the mission completes when progress reaches the target.
 */
using UnityEngine;

[System.Serializable]
public class ExpendableResurrectionUsedMission : Mission
{
	bool used = false;

	public ExpendableResurrectionUsedMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.ExpendableResurrectionUsed) {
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
