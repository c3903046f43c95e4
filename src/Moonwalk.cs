/*
 * Implements a bonus that turns the player upside down. On pickup it negates the player's gravity
 * scale and y scale, and it enables the ceiling collider. After 0.5 seconds a camera coroutine
 * sets a new look-up threshold and flips the sign of the look-up factor. onExpire negates the same
 * values again and restores the threshold to 100. Each step flips a sign, so every onPickup must
 * be paired with one onExpire.
 */
using UnityEngine;
using System.Collections;

public class Moonwalk : AbstractBonus, IBonus{
	public Moonwalk (){
		id = Bonus.Moonwalk;
		// The bonus lasts 7 normally and 10 when upgraded.
		activeTime = 7f;
		activeTimeUpgraded = 10f;

	}

	public string CutsceneName {
		get {
			return "Psih";
		}
	}
	public void onPickup() {
		GameSoundManager.PlaySound (SoundType.MoonwalkBonusStart);
		GameController.Instance.player.ChangeSkin(Bonus.Moonwalk);
		Rigidbody2D PlayerRigidbody = GameController.Instance.player.GetComponent<Rigidbody2D> ();
		PlayerRigidbody.gravityScale = - PlayerRigidbody.gravityScale;
		Vector3 PlayerScale =  GameController.Instance.player.transform.localScale;
		GameController.Instance.player.transform.localScale = new Vector3(PlayerScale.x, - PlayerScale.y, PlayerScale.z);
		GameObject.FindGameObjectWithTag("Ground").transform.Find("Ceiling").gameObject.GetComponent<Collider2D>().enabled = true;
		Camera2DFollow  camFollow2d = Camera.main.GetComponentInParent<Camera2DFollow>();
		// The coroutine runs on the camera follower's object.
		camFollow2d.StartCoroutine (LookUpCameraInvert(camFollow2d, false));

	}

	IEnumerator LookUpCameraInvert(Camera2DFollow c2df, bool isfloor) {
		yield return new WaitForSeconds (0.5f);
		if (isfloor) {
			// A threshold of 100 keeps the camera at its start height once Moonwalk is no longer
			// the active bonus, while 5 is used during the bonus.
			c2df.lookAheadYThreshold = 100f;
		} else {
			c2df.lookAheadYThreshold = 5f;
		}
		c2df.lookAheadUpFactor = - c2df.lookAheadUpFactor;
	}
		
	public void onActive() {
	
	}
	public void onExpire(){
		Rigidbody2D PlayerRigidbody = GameController.Instance.player.GetComponent<Rigidbody2D> ();
		PlayerRigidbody.gravityScale = - PlayerRigidbody.gravityScale;
		Vector3 PlayerScale =  GameController.Instance.player.transform.localScale;
		GameController.Instance.player.transform.localScale = new Vector3(PlayerScale.x, - PlayerScale.y, PlayerScale.z);
		Camera2DFollow camFollow2d = Camera.main.GetComponentInParent<Camera2DFollow>();
		camFollow2d.StartCoroutine (LookUpCameraInvert(camFollow2d, true));
		GameObject.FindGameObjectWithTag("Ground").transform.Find("Ceiling").gameObject.GetComponent<Collider2D>().enabled = false;
		Player player = GameController.Instance.player;
		player.ChangeSkin (Bonus.None);
		player.skeleton.timeScale = 1.0f;
		// This also resets the skin and the skeleton's time scale.
		GameController.Instance.ClearScreen ();
	}
}
