/*
 * Adds hero travel to mission progress. Notify stores, by overwriting, the latest reported
 * distance, and ReEvaluateCondition adds it to progress, clears it and completes the mission once
 * isComplete holds.
 */
using System;
using UnityEngine;

[Serializable]
public class TravelDistanceMission : Mission
{
    private float travelDelta = 0;

    public override void Notify(GameEventType eventType, float value)
    {
        if (isComplete) return;

        switch (eventType)
        {
            case GameEventType.HeroTravelDistance:
                {
                    travelDelta = value;
                    break;
                }
        }
    }

    public override void ReEvaluateCondition()
    {
        if (isComplete) return;

        progress += travelDelta;
        travelDelta = 0;

        if (isComplete) CompleteMission();
    }
}
