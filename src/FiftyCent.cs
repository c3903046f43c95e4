/// <summary>
/// Sets the player's skin to Bonus.FiftyCent for the bonus's life and to Bonus.None when it
/// expires. Its active times are 7, or 10 upgraded; onActive is empty.
/// </summary>
public class FiftyCent : AbstractBonus, IBonus {
	public FiftyCent (){
		id = Bonus.FiftyCent;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Swag";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.FiftyCent);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
