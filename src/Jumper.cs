/// <summary>
/// Changes the player's skin to Bonus.Jumper on pickup and back to Bonus.None on expiry. Active
/// times are 7, or 10 upgraded, and onActive is empty.
/// </summary>
public class Jumper : AbstractBonus, IBonus {
	public Jumper (){
		id = Bonus.Jumper;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Jordan";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.Jumper);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
