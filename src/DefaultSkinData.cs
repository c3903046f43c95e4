/// <summary>
/// Plain data with no logic: a sprite path, an UnlockType of Level or Money, a CharSkinSlots value
/// and an int cost.
/// </summary>
public struct DefaultSkinData
{
	public enum UnlockType
	{
		Level,
		Money
	}

	public string path; // folder under Sprites/Spine/
	public UnlockType unlockType;
	public CharSkinSlots levelUnlockName;
	public int moneyCost;
}
