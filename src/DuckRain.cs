/// <summary>
/// Switches the player's skin to Bonus.DuckRain on pickup and back to Bonus.None on expiry. It sets
/// active times of 7, or 10 upgraded, and has an empty onActive.
/// </summary>
public class DuckRain : AbstractBonus, IBonus {
	public DuckRain (){
		id = Bonus.DuckRain;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Duck";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.DuckRain);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
