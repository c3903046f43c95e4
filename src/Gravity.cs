/// <summary>
/// A skin bonus like the others: the player takes the Bonus.Gravity skin on pickup and Bonus.None
/// on expiry, with active times of 7, or 10 upgraded. It also carries a public static bumpForce
/// that starts at 15 and can be changed.
/// </summary>
public class Gravity : AbstractBonus, IBonus {
	public static float bumpForce = 15f;

	public Gravity (){
		id = Bonus.Gravity;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Fairy";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.Gravity);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
