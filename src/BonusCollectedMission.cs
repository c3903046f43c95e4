/*
 * Counts collected bonuses: Notify adds each CollectBonus value, truncated to int, to a pending
 * count, and ReEvaluateCondition moves that count into progress and completes the mission once the
 * target is reached.
 */
using UnityEngine;

[System.Serializable]
public class BonusCollectedMission : Mission
{
	int bonusCollected = 0;

	public BonusCollectedMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.CollectBonus) {
			bonusCollected += (int)value;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		progress += bonusCollected;
		bonusCollected = 0;

		if (isComplete) {
			CompleteMission();
		}
	}
}
