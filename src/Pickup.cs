/*
 * A collectible coin that may disable itself at spawn and adds points when the player touches it.
 * Once it touches a "TilePart" it turns into a solid physics body that falls. Collection plays the
 * Spine "Death" animation when a skeleton is present, and the object is destroyed when that
 * animation completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Pickup : MonoBehaviour {

	SkeletonAnimation skeleton;

	public int activeProbability = 50;

	Collider2D cachedCollider;

	void Awake(){
		// Range with integer bounds returns 0–99, so with activeProbability 50 the coin stays
		// active for rolls 0–49, a 50% chance; 0 always hides it and 100 always keeps it.
		if(Random.Range(0,100) >= activeProbability)
			gameObject.SetActive(false);

		cachedCollider = GetComponent<Collider2D>();
	}

	// Use this for initialization
	void Start () {
		skeleton = GetComponent<SkeletonAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D coll){
		
		// After the coin has been turned solid, trigger contacts are ignored and player contact is
		// handled in OnCollisionEnter2D.
		if (!cachedCollider.isTrigger) {
			return;
		}

		if ("Player" == coll.gameObject.tag) {
			PickUp();
		}

		if (coll.gameObject.tag == "TilePart") {
			cachedCollider.gameObject.layer = LayerMask.NameToLayer ("Coins Dynamic");
			cachedCollider.isTrigger = false;
			var rb = cachedCollider.gameObject.GetComponent<Rigidbody2D>();
			// Making the body dynamic with a tiny mass lets it fall and be pushed around without
			// moving the things it hits.
			rb.isKinematic = false;
			rb.mass = 0.01f;
		}
	}

	void OnCollisionEnter2D(Collision2D coll){
		if ("Player" == coll.gameObject.tag) {
			PickUp();
		}
	}

	void PickUp(){
		NotificationManager.Notify (GameEventType.TutorialCoinPickup);
		GameSoundManager.PlaySound(SoundType.PickUpNut);
		
		// Freezing the body and disabling the collider stops a second pickup while the death
		// animation plays.
		GetComponent<Rigidbody2D> ().isKinematic = true;
		
		GetComponent<CircleCollider2D> ().enabled = false;

		// For example, 1 is doubled to 2 by moneyDouble, and after the tutorial a
		// surviveMultiplier of 3 makes it 6.
		var addPoints = 1;

		if (UpgradeData.LoadedInstance.moneyDouble.IsAvailable())
		{
			addPoints *= 2;
		}
		if (UserData.LoadedInstance.isTutorialCompleted)
		{
			addPoints *=  GameController.Instance.surviveMultiplier;
		}
		GameController.starPoints += addPoints;
		if (skeleton) {
			skeleton.state.SetAnimation (0, "Death", false);

			// The object is destroyed only when the "Death" animation completes.
			skeleton.state.Complete += DestroyMe;

		} else {
			Destroy(this.gameObject);
		}
	}

	void DestroyMe(Spine.AnimationState state, int track, int repeat){
		Destroy(this.gameObject);
	}
}
