/*
 * Buffers CrateOverBump values, truncated to int, until the next evaluation. The evaluation then
 * adds them to progress and completes the mission when the target is met.
 */
using UnityEngine;

[System.Serializable]
public class CrateOverBumpMission : Mission
{
	int cratesBumped = 0;

	public CrateOverBumpMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.CrateOverBump) {
			cratesBumped += (int)value;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		progress += cratesBumped;
		cratesBumped = 0;

		if (isComplete) {
			CompleteMission();
		}
	}
}
