/// <summary>
/// Gives the player the Bonus.Cryolator skin from pickup until expiry, which sets the skin back to
/// Bonus.None. Its active times are 7, or 10 upgraded, and onActive does nothing.
/// </summary>
public class Cryolator : AbstractBonus, IBonus {
	public Cryolator (){
		id = Bonus.Cryolator;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Canadian";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.Cryolator);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
