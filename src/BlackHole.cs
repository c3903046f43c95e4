/// <summary>
/// A bonus lasting 7 seconds, or 10 upgraded, that switches the hero to the BlackHole skin and back
/// to None.
/// </summary>
public class BlackHole : AbstractBonus, IBonus {
	public static float chargedActiveTime = 3f;

	public BlackHole (){
		id = Bonus.BlackHole;
		activeTime = 7f;
		activeTimeUpgraded = 10f;
	}

	public string CutsceneName {
		get {
			return "Mib";
		}
	}

	public void onPickup() {
		GameController.Instance.player.ChangeSkin(Bonus.BlackHole);
	}

	public void onActive() {
	}

	public void onExpire(){
		GameController.Instance.player.ChangeSkin(Bonus.None);
	}
}
