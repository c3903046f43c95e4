/// <summary>
/// A bonus with active times of 7, or 10 upgraded. Pickup calls the player's ChangeSkin with
/// Bonus.Charge, expiry calls it with Bonus.None, and onActive does nothing.
/// </summary>
public class Charge : AbstractBonus, IBonus {
	public Charge (){
		id = Bonus.Charge;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Beer";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.Charge);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
