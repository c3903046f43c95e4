public abstract class AbstractBonus
{
	protected Bonus id;
	protected float activeTime;
	protected float activeTimeUpgraded;

	public Bonus Id
	{
		get { return id; }
	}

	// longer when the bonus is upgraded at the player's level
	public float ActiveTime
	{
		get {
			bool upgraded = GameFeatures.GetFeaturesAt(UserData.LoadedInstance.level).BonusUpgrades1.Contains(id);
			return upgraded ? activeTimeUpgraded : activeTime;
		}
		set { activeTime = value; }
	}

	public float getExpireTime()
	{
		return ActiveTime;
	}
}
