/// <summary>
/// The contract that each bonus class here implements: id, cutscene name, active time, pickup,
/// active and expiry hooks, and an expire time. Members these classes don't define come from
/// AbstractBonus.
/// </summary>
public interface IBonus
{
	Bonus Id { get; }
	string CutsceneName { get; }
	float ActiveTime { get; set; }
	void onPickup();
	void onActive();
	void onExpire();
	float getExpireTime();
}
