/*
 * Placeholder whose own methods add no progress toward its target of 10.
 */
using UnityEngine;

[System.Serializable]
public class EmptyMission : Mission
{
	public EmptyMission(): base()
	{
		this.conditionTriggersNeeded = 10;
	}

	override public void ReEvaluateCondition()
	{

	}
}
