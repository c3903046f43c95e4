/*
 * Adds 1 to progress for each evaluation tick that follows at least one GameStarted event.
 * Repeated events before the same tick count only once.
 */
using UnityEngine;

[System.Serializable]
public class GamesPlayedMission : Mission
{
	bool gamePlayed = false;

	public GamesPlayedMission(): base()
	{

	}

	override public void Notify(GameEventType eventType, float value)
	{
		if (isComplete) { return; }

		if (eventType == GameEventType.GameStarted) {
			gamePlayed = true;
		}
	}

	override public void ReEvaluateCondition()
	{
		if (isComplete) { return; }

		if (gamePlayed) {
			progress += 1;
		}

		gamePlayed = false;

		if (isComplete) {
			CompleteMission();
		}
	}
}
