/*
 * Drives the runner hero of a Unity 2D game. Update adds distance to the score, raises the base
 * speed as bonusless points grow, and ends the game once horizontal motion stops for too long.
 * FixedUpdate pushes the body toward the target speed and carries out the jump and slam requests
 * that Jump sets from input. The sprint and black-hole supers share the canUseSuper flag, and
 * their effects are timed with Invoke and coroutines. ChangeSkin switches which Spine skeleton is
 * active for the current bonus, and trigger entries record the last two tiles touched.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour
{
	public bool isSprinting = false;
	public SkeletonAnimation skeleton = null;
	/// <summary>
	/// Lets the inspector fill in bonus-to-skeleton pairs. Awake copies them into bonusSkins and
	/// then drops the array.
	/// </summary>
	[Serializable]
	public struct bonusSkinElement
	{
		public Bonus key;
		public SkeletonAnimation value;
	};
	public bonusSkinElement[] bonusSkinElements;
	public Dictionary<Bonus, SkeletonAnimation> bonusSkins;

	public float StartSpeed = 5f; //default level configuration
	public float MaxSpeed = 10f;  //default level configuration

	/// <summary>
	/// Cleared when a slam is requested and set again by JumpCoolDown after jumpCoolDown seconds.
	/// While it is false, Jump ignores input.
	/// </summary>
	private bool isJumpCoolDownOver = true;
	private float jumpCoolDown = 0.3f;

    /// <summary>
    /// Target horizontal speed used by FixedUpdate. During a sprint BonusSpeed equals
    /// bonuslessSpeed, so a base of 6 gives 12.
    /// </summary>
    public float Speed
    {
        get
        {
            return bonuslessSpeed + BonusSpeed;
        }
    }

    public float BonuslessSpeed
    {
        get
        {
            return bonuslessSpeed;
        }
    }

	public float jumpForce;
	public int doubleJumpForce;
	public float acceleration;
	public float jumpDeccelerationForce;
	public bool canUseSuper = true;
	[System.NonSerialized]
	public float BonusSpeed = 0;
	private float bonuslessSpeed = 0;

	public float SpeedUpScoreDelay = 10f;
	public float SpeedUpValue = 0.1f;
	/// <summary>
	/// Bonusless-points threshold for the next speed step. It stays -1 until Init runs, which stops
	/// Update from raising speed before a run starts.
	/// </summary>
	float nextSpeedUpScore = -1f;

	/// <summary>
	/// Base speed saved when a bonus skin is applied. A value of -1 means there is nothing to
	/// restore.
	/// </summary>
	float prevBonuslessSpeed = -1f;

	/// <summary>
	/// Requests set by Jump and consumed in FixedUpdate, so velocity changes happen on the physics
	/// step.
	/// </summary>
	private bool jump = false;
	private bool doubleJump = false;

	private GameObject chargeEffector;
	private GameObject blackHoleEffector;
	private Animator dashTrail;
	public Animator slamTrail;
	public ParticleSystem particleRay;
	public bool invulnerability = false;
	/// <summary>
	/// Absolute vertical speed from the current and previous physics steps. BumpForce returns the
	/// larger, so an impact that has already zeroed velocity this step still reports the speed of
	/// the step before.
	/// </summary>
	private float bumpForce = 0;
	private float bumpForcePrev = 0;
	/// <summary>
	/// Jumps since Reset. At 0 a press queues a jump, at 1 it queues a slam, and any higher value
	/// ignores presses. Forward acceleration is applied only while it is 0.
	/// </summary>
	public int TimesJumped { get; set; }
	private float lifeTime;
	private Vector2 lastPosition;
	public float deathAfterStand;
	Rigidbody2D rb;
	public float superTimeActive;
	public float superCooldownActive;
	Foot footScript;
	DefaultSkinNames currentDefaultSkin = DefaultSkinNames.None;

	[System.NonSerialized]
	public Vector3 deathPos;

	/*DEBUG Variables Begin */
	public Vector2 dev_velocity;
	public Vector2 LimitHeight;
	public Vector2 LimitVelocity;

	float debug_jumpPressedTime;
	/*DEBUG Variables End */

	private TileData currentTile, prevTile;

	public float BumpForce
	{
		get
		{
			return Mathf.Max(bumpForce, bumpForcePrev);
		}
	}

	void Awake()
	{
		bonusSkins = new Dictionary<Bonus, SkeletonAnimation>();

		foreach (bonusSkinElement item in bonusSkinElements)
		{
			// Dictionary.Add throws on a duplicate key, so each Bonus may appear only once. The
			// next line needs an entry for Bonus.None.
			bonusSkins.Add(item.key, item.value);
		}
		// Starts on the no-bonus skeleton. A selected default skin is then loaded into that same
		// skeleton.
		skeleton = bonusSkins[Bonus.None];
		GameController.Instance.LoadUserData();

		if (UserData.LoadedInstance.selectedSkin != DefaultSkinNames.None)
			LoadIrregularDefaultSkeleton(UserData.LoadedInstance.selectedSkin);

		bonusSkinElements = null;
		particleRay = transform.gameObject.transform.FindChild("skins/skeletonBlackHole/ray").gameObject.GetComponent<ParticleSystem>();
		lastPosition = transform.position;
	}

	// Use this for initialization
	void Start()
	{
		lifeTime = Time.time + deathAfterStand;
		TimesJumped = 0;
		rb = GetComponent<Rigidbody2D>();
		// Hides the charge effector before caching it, so the charge effect starts switched off.
		transform.gameObject.transform.Find("SuperEffector").gameObject.SetActive(false);
		chargeEffector = transform.gameObject.transform.Find("SuperEffector").gameObject;
		blackHoleEffector = transform.gameObject.transform.Find("BlackHole").gameObject;
		dashTrail = transform.gameObject.transform.Find("DashTrail").GetComponent<Animator>();
		slamTrail = transform.gameObject.transform.Find("SlamTrail").GetComponent<Animator>();

		footScript = gameObject.GetComponentInChildren<Foot>();

		PreloadSkins();
	}

	void PreloadSkins()
	{
		// The true argument includes inactive skeletons, so every bonus skin is reset, not only
		// the visible one.
		SkeletonAnimation[] skeletons = transform.Find("skins").GetComponentsInChildren<SkeletonAnimation>(true);
		foreach (var skeleton in skeletons)
		{
			skeleton.Reset();
		}
	}

	/// <summary>
	/// Called at the start of a run. It sets the first speed-step threshold and the base speed,
	/// then fires the sprint super, which holds canUseSuper until superCooldownActive elapses.
	/// </summary>
	public void Init()
	{
		nextSpeedUpScore = SpeedUpScoreDelay;
		bonuslessSpeed = StartSpeed;
		BonusSpeed = 0;

		SuperSprint();
	}
	// Update is called once per frame
	void Update()
	{
		if (GameController.IsGameOver) { return; }

		// lifeTime is pushed forward only while horizontal speed exceeds 0.1, so standing still
		// for deathAfterStand seconds ends the game. In the editor the D key forces this.
		if (Time.time > lifeTime || (Application.isEditor && Input.GetKeyUp(KeyCode.D)))
		{
			GameController.IsGameOver = true;
			GameController.Instance.DoGameOverStuff("NotMovingForward");
			deathPos = transform.position;
		}

		if (Math.Abs(rb.velocity.x) > 0.1f)
		{
			lifeTime = Time.time + deathAfterStand;
		}

		// Horizontal distance since the last frame. It is negative when moving back, which lowers
		// points.
		float dist = transform.position.x - lastPosition.x;

		// Bonusless points grow only while no bonus is active, so speed steps come from plain
		// running.
		if (BonusManager.currentBonus.Id == Bonus.None)
		{
			GameController.BonuslessGamePoints += dist;
		}

		// With delay 10, step 0.1, start 5 and max 10, speed becomes 5.1 at 10 points and the next
		// threshold becomes current points + 10. About 50 steps reach the cap, after which the
		// threshold stops advancing.
		if (nextSpeedUpScore >= 0f && GameController.BonuslessGamePoints >= nextSpeedUpScore)
		{
			if (bonuslessSpeed < MaxSpeed)
			{
				nextSpeedUpScore = GameController.BonuslessGamePoints + SpeedUpScoreDelay;
				bonuslessSpeed += SpeedUpValue;
				if (bonuslessSpeed > MaxSpeed)
					bonuslessSpeed = MaxSpeed;
			}
		}

		// The multiplier doubles only the general score and the distance event, because the
		// bonusless tally is already done.
		if (BonusManager.IsScoreMultiplierActive)
			dist *= 2f;

		GameController.GamePoints += dist;

		if (GameController.IsGameStarted)
		{
			NotificationManager.Notify(GameEventType.HeroTravelDistance, dist);
		}

		// Looks 8 units straight up for an object on the dynamic-obstacle layer.
		var hit = Physics2D.Raycast(transform.position, Vector2.up, 8, LayerMask.GetMask("Dynamic Obstacles"));

		if (hit.collider != null) {
			NotificationManager.Notify(GameEventType.HeroUnderCrate);
		}


		// Must come last so the next frame's distance covers only that frame.
		lastPosition = transform.position;
	}

	void FixedUpdate()
	{
		if (GameController.IsGameOver) { return; }

		// Debug guard that clamps vertical speed to LimitVelocity.y, logs the value and pauses the
		// editor.
		if (Mathf.Abs(rb.velocity.y) > LimitVelocity.y)
		{
			Debug.LogError("VEL Y LIMIT " + rb.velocity.y);
			var fixVel = rb.velocity;
			fixVel.y = Mathf.Sign(fixVel.y) * LimitVelocity.y;
			rb.velocity = fixVel;
			Debug.Break();
		}

		dev_velocity = rb.velocity;
		bumpForcePrev = bumpForce;
		bumpForce = Mathf.Abs(rb.velocity.y);

		// Above the target, Lerp keeps 30% of the excess each step. For example, a target of 5 and
		// x-velocity 8 give 5.9.
		if (rb.velocity.x < Speed && TimesJumped == 0)
		{
			rb.AddForce(new Vector2(acceleration, 0));
		}
		if (rb.velocity.x > Speed)
		{
			var vel = rb.velocity;
			vel.x = Mathf.Lerp(Speed, vel.x, 0.3f);
			rb.velocity = vel;
		}

		if (jump)
		{
			jump = false;
			// The request is cleared first, so a press made in the air is dropped, not queued.
			// TimesJumped grows only on a real jump.
			if (!footScript.isOnGround) return;
			GameSoundManager.PlaySound(SoundType.JumpCharVoice);
			// Zeroing vertical speed before the impulse makes the jump independent of the current
			// fall. Moonwalk turns the impulse downward.
			rb.velocity = new Vector2(rb.velocity.x, 0);
			if(BonusManager.currentBonus.Id == Bonus.Moonwalk)
				rb.AddForce(Vector2.down * jumpForce);
			else
				rb.AddForce(Vector2.up * jumpForce);
			TimesJumped++;
			skeleton.state.SetAnimation(0, "Jump", false);
		}

		// No ground check here, so the slam fires whenever Jump granted it. The Moonwalk slam is
		// 36% stronger.
		if (doubleJump)
		{
			float addForce = doubleJumpForce;
			switch (BonusManager.currentBonus.Id)
			{
			case Bonus.Moonwalk:
				GameSoundManager.PlaySound(SoundType.MoonwalkHeroSlam);
				addForce *= 1.36f;
				break;
			case Bonus.Gravity:
				GameSoundManager.PlaySound(SoundType.GravitySlam);
				break;
			default:
				GameSoundManager.PlaySound(SoundType.FallCharVoice);
				break;
			}
			slamTrail.SetBool("IsDashing", true);
			rb.velocity = new Vector2(rb.velocity.x, 0);
			rb.AddForce(Vector2.down * addForce);
			doubleJump = false;
			TimesJumped++;
			skeleton.state.SetAnimation(0, "SlamDang", false);
		}

		// LimitHeight.x is the floor and LimitHeight.y the ceiling. Crossing either snaps the body
		// back, stops it, logs and pauses the editor.
		if (rb.position.y < LimitHeight.x)
		{
			Debug.LogError("DOWN LIMIT " + rb.position.y);
			var fixPos = rb.position;
			fixPos.y = LimitHeight.x;
			rb.position = fixPos;
			rb.velocity = Vector2.zero;
			Debug.Break();
		}
		else if (rb.position.y > LimitHeight.y)
		{
			Debug.LogError("UP LIMIT " + rb.position.y);
			var fixPos = rb.position;
			fixPos.y = LimitHeight.y;
			rb.position = fixPos;
			rb.velocity = Vector2.zero;
			Debug.Break();
		}
	}

	/// <summary>
	/// Input entry point. The first press queues a jump; the second queues a slam and starts the
	/// cooldown.
	/// </summary>
	public void Jump()
	{
		if (!isJumpCoolDownOver) return;
		debug_jumpPressedTime = Time.realtimeSinceStartup;

		if (TimesJumped == 0)
		{
			jump = true;
			NotificationManager.Notify(GameEventType.TutorialHeroJump);
		}
		else if(TimesJumped == 1)
		{
			doubleJump = true;
			isJumpCoolDownOver = false;
			StartCoroutine(JumpCoolDown());
			NotificationManager.Notify(GameEventType.TutorialHeroSlam);
		}
	}

	IEnumerator JumpCoolDown()
	{
		yield return new WaitForSeconds(jumpCoolDown);
		isJumpCoolDownOver = true;
	}

	/// <summary>
	/// Unlike the other supers, this one neither checks nor consumes canUseSuper.
	/// </summary>
	public void SuperCharge()
	{
		chargeEffector.SetActive(true);
		Invoke("disableEffector", superTimeActive);
	}

	public void SuperBlackHole()
	{
		if (canUseSuper)
		{
			canUseSuper = false;
			// Uses track 1 so the track-0 run animation keeps playing. On its first track-1
			// completion the handler unsubscribes itself and loops the idle ray animation.
			skeleton.state.SetAnimation(1, "LuchOn", false);
			particleRay.Play();
			blackHoleEffector.GetComponent<BlackHoleBehavior>().StartAnim();

			Spine.AnimationState.CompleteDelegate complete = null;
			GameSoundManager.PlaySound(SoundType.BlackHoleOpen);
			complete = delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
				if (trackIndex != 1) return;
				state.Complete -= complete;
				state.SetAnimation(1, "LuchIdle", true);
				GameSoundManager.PlaySound( SoundType.BlackHoleOperational );
			};
			skeleton.state.Complete += complete;
			// canUseSuper is not restored anywhere in this method's path; in this class only
			// restoreSuper sets it back.
			Invoke("disableBlackHoleEffector", BlackHole.chargedActiveTime);
		}
	}

	/// <summary>
	/// Returns the hero to running. It refreshes the stand timer, clears the jump count and any
	/// pending slam (a pending jump stays), swaps in the slippery material, restarts Run, and
	/// restores the layer and the Bumper.
	/// </summary>
	public void Reset()
	{
		lifeTime = Time.time + deathAfterStand;
		TimesJumped = 0;
		doubleJump = false;
		CircleCollider2D collider = GetComponent<CircleCollider2D>();
		collider.enabled = false;

		collider.sharedMaterial = Resources.Load("Physics2D/Slippery") as PhysicsMaterial2D;

		collider.enabled = true;
		skeleton.Skeleton.SetToSetupPose();
        skeleton.state.ClearTracks();
		skeleton.state.SetAnimation(0, "Run", true);

		gameObject.layer = LayerMask.NameToLayer("Player");
		transform.gameObject.transform.Find("Bumper").gameObject.SetActive(true);
	}

	public void SuperSprint()
	{
		if (canUseSuper)
		{
			NotificationManager.Notify(GameEventType.TutorialHeroDash);
			GameSoundManager.PlaySound(SoundType.HeroDash);
			StartCoroutine("SetSprintValues");
			canUseSuper = false;
			Invoke("restoreSuper", superCooldownActive);
		}
	}

	/// <summary>
	/// Doubles the target speed using the base speed captured at sprint start, and raises
	/// acceleration tenfold for superTimeActive. It then restores the saved acceleration and clears
	/// BonusSpeed.
	/// </summary>
	IEnumerator SetSprintValues()
	{
		dashTrail.SetBool("IsDashing", true);
		isSprinting = true;
		var oldAcceleration = acceleration;
		acceleration = acceleration * 10;
		BonusSpeed = bonuslessSpeed;
		skeleton.timeScale = 2f;
		yield return new WaitForSeconds(superTimeActive);
		skeleton.timeScale = 1f;
		acceleration = oldAcceleration;
		BonusSpeed = 0;

		isSprinting = false;
		dashTrail.SetBool("IsDashing", false);
	}

	void disableEffector()
	{
		chargeEffector.SetActive(false);
	}

	public void disableBlackHoleEffector()
	{
		blackHoleEffector.GetComponent<BlackHoleBehavior>().StopAnim();
		particleRay.Stop();
		// Without a LuchOff animation it returns after stopping the visuals, so the sound changes
		// are skipped.
		if (skeleton.Skeleton.Data.Animations.Find(a => a.name == "LuchOff") == null) return;
		skeleton.state.SetAnimation(1, "LuchOff", false);
		GameSoundManager.StopPlaying(SoundType.BlackHoleOperational);
		GameSoundManager.PlaySound(SoundType.BlackHoleClose);
	}

	void restoreSuper()
	{
		canUseSuper = true;
	}

	/// <summary>
	/// Lasts one second. Overlapping triggers each start a coroutine, so the earliest one to finish
	/// clears the flag.
	/// </summary>
	public IEnumerator disableInvulnerability()
	{
		yield return new WaitForSeconds(1);
		invulnerability = false;
	}

	public void triggerInvulnerability()
	{
		invulnerability = true;
		StartCoroutine(disableInvulnerability());
	}

	/// <summary>
	/// The dictionary indexer throws for a skin with no entry. A bonus saves the base speed and
	/// fixes it at 7, and returning to None restores the saved value, for example 8.3 to 7 and back
	/// to 8.3.
	/// </summary>
	public void ChangeSkin(Bonus skin)
	{
        skeleton.Skeleton.SetBonesToSetupPose();
        
        skeleton.gameObject.SetActive(false);
        skeleton = bonusSkins[skin];
		skeleton.gameObject.SetActive(true);

        skeleton.Skeleton.SetBonesToSetupPose();
        skeleton.state.SetAnimation(0, "Run", true);

		// Speed Preserving
		if (skin != Bonus.None)
		{
			prevBonuslessSpeed = bonuslessSpeed;
			bonuslessSpeed = 7;
		}
		else if (prevBonuslessSpeed > 0)
		{
			bonuslessSpeed = prevBonuslessSpeed;
			prevBonuslessSpeed = -1;
		}
	}

	/// <summary>
	/// currentDefaultSkin prevents reloading the same skin, and unknown skins leave the skeleton
	/// unchanged. The data asset is loaded from Resources under the skin's path.
	/// </summary>
	public void LoadIrregularDefaultSkeleton(DefaultSkinNames skin)
	{
		if (currentDefaultSkin == skin) return;
		DefaultSkinData skinData;
		try
		{
			skinData = DefaultSkins.getSkins()[skin];
		}
		catch (KeyNotFoundException)
		{
			return;
		}
		skeleton.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Sprites/Spine/" + skinData.path + "/skeleton_SkeletonData");
		currentDefaultSkin = skin;
		skeleton.Reset();
	}

	public TileData LastHittedTile
	{
		get { return currentTile; }
	}

	/// <summary>
	/// Ignores the current tile's own collider and colliders with no parent TileData. prevTile
	/// keeps the tile before the current one.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D coll)
	{
		if (currentTile && coll.gameObject == currentTile.gameObject)
			return;

		TileData tileData = coll.GetComponentInParent<TileData>();

		if (tileData != null && tileData != currentTile)
		{
			prevTile = currentTile;
			currentTile = tileData;
			Debug.LogWarning("TILE " + tileData.name);
		}
	}

}
