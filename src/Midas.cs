/// <summary>
/// A bonus that gives the player the Bonus.Midas skin until expiry restores Bonus.None. It sets
/// active times of 7 and 10 upgraded, and onActive does nothing.
/// </summary>
public class Midas : AbstractBonus, IBonus {
	public Midas (){
		id = Bonus.Midas;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Midas";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.Midas);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
