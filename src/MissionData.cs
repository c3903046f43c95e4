/*
 * Serializable save record holding three mission slots that start as EmptyMission, a next-mission
 * number and a completed count.
 */
using UnityEngine;
using System;

[Serializable]
public class MissionData
{
    public Mission[] slots = new Mission[] { new EmptyMission(), new EmptyMission(), new EmptyMission() };
    public int nextMissionNum;
    public int completedCount = 0;
    public static MissionData LoadedInstance;

    public MissionData()
    {
    }
}
