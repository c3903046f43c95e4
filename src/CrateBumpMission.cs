/*
 * Tallies CrateBump event values between evaluations, then adds the tally to progress on each
 * ReEvaluateCondition call and completes the mission when progress reaches its target.
 */
using UnityEngine;

[System.Serializable]
public class CrateBumpMission : Mission
{
	int cratesBumped = 0;

	public CrateBumpMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.CrateBump) {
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
