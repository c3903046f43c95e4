/*
 * Applies a bump to the objects above this object's box collider, and the effect depends on the
 * active bonus. Bump picks the effect from BonusManager.currentBonus.Id, and any unlisted bonus
 * uses the plain push. Start caches the main camera's Animator and the BoxCollider2D, so it must
 * run before Bump. The plain push scales its force by each object's horizontal distance from the
 * collider's centre. The Cryolator and Midas effects remove obstacles in an area above the
 * collider, Gravity gives every obstacle the same upward impulse, and DuckRain spawns a falling
 * duck on a cooldown.
 */
using UnityEngine;

public class Bumper : MonoBehaviour {
	public Player player;
	public float bumperForce;
	private Collider2D colliderCache;
	private float duckLastBump;
	/// <summary>
	/// This is the minimum gap in Time.time seconds between two duck spawns.
	/// </summary>
	public float duckCooldown = 1.0f;
	/// <summary>
	/// This is the force fraction left at the collider's edge, while the centre gets the full
	/// force.
	/// </summary>
	public float maxDistanceMultiplier;
	private Animator cameraAnim;

	void Start(){
		cameraAnim = Camera.main.GetComponent<Animator> ();
		colliderCache = GetComponent<BoxCollider2D> ();
		
	}

	public void Bump(){
	
		switch (BonusManager.currentBonus.Id)
			{
			case Bonus.Cryolator:
				
				BumpWithCryolatorBonus ();
				break;
			case Bonus.Midas:
				BumpWithMidasBonus ();
				break;
		case Bonus.DuckRain:
			BumpWithDuckRainBonus ();
			break;
		case Bonus.Gravity:
			BumpWithGravityBonus ();
			break;
				default:
				
				BumpWithNoneBonus ();
				break;
			}
	
	}

	public void BumpWithNoneBonus() {
		Collider2D[] collidersOverlapped = Physics2D.OverlapAreaAll ( new Vector2 (colliderCache.bounds.min.x, colliderCache.bounds.min.y ), new Vector2 ( colliderCache.bounds.max.x, colliderCache.bounds.max.y ), LayerMask.GetMask ("Dynamic Obstacles"));
		for (int i = 0; i < collidersOverlapped.Length; ++i) {
			float dx = collidersOverlapped [i].bounds.center.x - colliderCache.bounds.center.x;
			// This works out to 1 - |dx|/extentX, which is 1 at the centre and 0 at the edge. The
			// next line maps that range onto [maxDistanceMultiplier, 1]. For example, with extent
			// 2, dx 1 and multiplier 0.2, the value is 0.5 * 0.8 + 0.2 = 0.6. A collider whose
			// centre lies beyond the edge gives a value below the multiplier.
			float distance = (Mathf.Abs (dx) - colliderCache.bounds.extents.x) / -colliderCache.bounds.extents.x;
			distance = distance * (1.0f - maxDistanceMultiplier) + maxDistanceMultiplier;
			// Every object in the "Dynamic Obstacles" layer needs a Rigidbody2D here.
			collidersOverlapped [i].GetComponent<Rigidbody2D> ().AddForce (Vector2.up * bumperForce * distance * player.BumpForce);
			// This pushes each object away from the centre, and at dx = 0 Mathf.Sign returns 1, so
			// the push goes right.
			collidersOverlapped [i].GetComponent<Rigidbody2D> ().AddForce (Vector2.right * Mathf.Sign (dx) * distance * 500.0f);
		}

		// A taller area reaching 10 units up is counted for the notification. The forces just
		// added take effect only at the next physics step, so the pushed objects still count.
		collidersOverlapped = Physics2D.OverlapAreaAll ( new Vector2 (colliderCache.bounds.min.x, colliderCache.bounds.min.y ), new Vector2 ( colliderCache.bounds.max.x, colliderCache.bounds.max.y + 10f ), LayerMask.GetMask ("Dynamic Obstacles"));
		NotificationManager.Notify (GameEventType.CrateBump, collidersOverlapped.Length);
		cameraAnim.SetTrigger ("BumpShakeMe");
	}

	public void BumpWithCryolatorBonus(){
		// Objects without a CrateBehavior are destroyed outright, and crates run EffectExplode
		// instead. The sound plays once if anything was hit.
		Collider2D[] collidersOverlapped = Physics2D.OverlapAreaAll ( new Vector2 (colliderCache.bounds.min.x, colliderCache.bounds.min.y ), new Vector2 ( colliderCache.bounds.max.x, colliderCache.bounds.max.y + 7.0f ), LayerMask.GetMask ("Dynamic Obstacles"));
		for (int i = 0; i < collidersOverlapped.Length; ++i) {
			CrateBehavior crate = collidersOverlapped [i].gameObject.GetComponent<CrateBehavior> ();
			if (!crate) {
				Destroy(collidersOverlapped [i].gameObject);
			} else	{
				crate.EffectExplode ();
			}
		}
		if (collidersOverlapped.Length > 0) {
			GameSoundManager.PlaySound (SoundType.CryoCrateDestroy);
		}

		// Only objects in the same area that have a FrozenPickup are collected.
		collidersOverlapped = Physics2D.OverlapAreaAll ( new Vector2 (colliderCache.bounds.min.x, colliderCache.bounds.min.y ), new Vector2 ( colliderCache.bounds.max.x, colliderCache.bounds.max.y + 7.0f ), LayerMask.GetMask ("Powerups"));
		for (int i = 0; i < collidersOverlapped.Length; ++i) {
			FrozenPickup pickup = collidersOverlapped [i].gameObject.GetComponent<FrozenPickup> ();
			if (!pickup) {
				continue;
			}

			pickup.PickUp ();
		}
		cameraAnim.SetTrigger ("BumpShakeMe");
		// This plays "Bump" once on track 0 of the player's BumpEffect child.
		GameController.Instance.player.skeleton.transform.Find("BumpEffect").GetComponent<SkeletonAnimation>().state.SetAnimation (0, "Bump", false);
	}

	public void BumpWithMidasBonus(){
		Collider2D[] collidersOverlapped = Physics2D.OverlapAreaAll ( new Vector2 (colliderCache.bounds.min.x, colliderCache.bounds.min.y ), new Vector2 ( colliderCache.bounds.max.x, colliderCache.bounds.max.y + 5.0f ), LayerMask.GetMask ("Dynamic Obstacles"));
		GameObject nutMidas = BonusResources.Instance.coinNutMidas;
		for (int i = 0; i < collidersOverlapped.Length; ++i) {
			// Each hit obstacle is replaced by a copy of coinNutMidas at its position, which is
			// made dynamic and solid and given a small upward impulse.
			GameObject nut = Instantiate (nutMidas, collidersOverlapped [i].gameObject.transform.position, Quaternion.identity);
			nut.GetComponent<Rigidbody2D> ().isKinematic = false;
			nut.GetComponent<Collider2D> ().isTrigger = false;
			nut.gameObject.SetActive (true);
			nut.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 0.015f, ForceMode2D.Impulse);
			CrateBehavior crate = collidersOverlapped [i].gameObject.GetComponent<CrateBehavior> ();
			if (!crate) {
				Destroy(collidersOverlapped [i].gameObject);
			} else	{
				crate.EffectExplode ();
			}
		}

		cameraAnim.SetTrigger ("BumpShakeMe");
		GameController.Instance.player.skeleton.transform.Find("BumpEffect").GetComponent<SkeletonAnimation>().state.SetAnimation (0, "Bump", false);

	}

	public void BumpWithDuckRainBonus(){
		// For example, with a cooldown of 1 and a last spawn at 10.0, a bump at 10.6 returns, and
		// one at 11.2 spawns. The field starts at 0, so the first spawn needs Time.time >=
		// duckCooldown.
		if (Time.time - duckCooldown < duckLastBump)
			return;
		duckLastBump = Time.time;
		// The duck spawns 10 units above the collider, offset in x by the prefab's
		// Duck.xRangeFall, and keeps the prefab's z.
		GameObject duck = Instantiate (BonusResources.Instance.duck, new Vector3 (colliderCache.bounds.center.x + BonusResources.Instance.duck.GetComponent<Duck> ().xRangeFall, colliderCache.bounds.max.y + 10f, BonusResources.Instance.duck.transform.position.z), Quaternion.identity);

		duck.GetComponent<Rigidbody2D> ().AddForce (Vector2.down * 3f, ForceMode2D.Impulse);
	}
		
	public void BumpWithGravityBonus(){
		Collider2D[] collidersOverlapped = Physics2D.OverlapAreaAll ( new Vector2 (colliderCache.bounds.min.x, colliderCache.bounds.min.y ), new Vector2 ( colliderCache.bounds.max.x, colliderCache.bounds.max.y + 10f ), LayerMask.GetMask ("Dynamic Obstacles"));
		for (int i = 0; i < collidersOverlapped.Length; ++i) {
			// Every obstacle gets the same impulse, with no falloff by distance.
			collidersOverlapped[i].GetComponent<Rigidbody2D> ().AddForce (Vector2.up * Gravity.bumpForce, ForceMode2D.Impulse);
		}
	}
}
