/*
 * Tracks a thrown crate's flight and landing. Each frame it reports any upward travel distance,
 * flags once when the crate rises above the level ceiling, and unlocks a throw achievement when it
 * climbs more than 30 units above its spawn height. Landing hits pick an impact sound by crate
 * type and fall speed. EffectExplode swaps the crate for a timed destruction effect.
 */
using UnityEngine;

public class CrateBehavior : MonoBehaviour {

	private Vector3 ceilingPos;
	/// <summary>
	/// Kept per crate, so CrateOverBump is sent at most once per crate however often it crosses the
	/// ceiling.
	/// </summary>
	private bool travelOverCeiling = false;

	private Vector3 lastFramePos;
	private Vector3 startPos;

	public CrateType Type;
	public float TTL = 1.0f;

	private GameObject destructionAnim;

    private Rigidbody2D rb;

    /// <summary>
    /// The velocity from the last Update, kept because by OnCollisionEnter2D the impact has usually
    /// already changed rb.velocity.
    /// </summary>
    private Vector2 lastFrameVelocity;

    private SpriteRenderer rend;

    private static float maxY;

    /// <summary>
    /// Static, so the throw achievement is reported at most once across all crates while the class
    /// stays loaded, not once per crate.
    /// </summary>
    private static bool DontReportAchievement;

	void Awake() {
		rend = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
	}

	void Start() {
		lastFramePos = startPos = transform.position;
        
        // Needs the ground object to have a child named Ceiling; its position is read once and
        // cached.
        ceilingPos = GameController.Instance.groundObject.transform.Find("Ceiling").position;
	}

	void Update () {
        lastFrameVelocity = rb.velocity;

        float heightDiff = transform.position.y - lastFramePos.y;

        if (heightDiff > 0) { // ball flies up
            NotificationManager.Notify(GameEventType.CrateHeightTravelDistance, heightDiff);
            if (transform.position.y > ceilingPos.y && !travelOverCeiling) {
                travelOverCeiling = true;
                NotificationManager.Notify(GameEventType.CrateOverBump, 1f);
            }

            // Example: a crate spawned at y = 2 triggers this once it passes y = 32.
            if (!DontReportAchievement && transform.position.y - startPos.y > 30) {
                DontReportAchievement = true;
                GamecenterController.Instance.ReportAchievment(GamecenterController.Instance.Achievement_create_throw);
            }
        }
        lastFramePos = transform.position;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		// Only crates that are on screen and were falling faster than 0.1 units per second reach
		// PlayFallSound, which then applies its own speed thresholds.
		if (rend.isVisible && lastFrameVelocity.y < -0.1f) {
            PlayFallSound(lastFrameVelocity.y);
        }
    }

	public void EffectExplode() {
		GameObject anim = BonusResources.Instance.crateDestroyEffects[Type];

		// When this crate type has no effect prefab, the crate is simply destroyed.
		if (!anim) {
			Destroy(gameObject);
			return;
		}

		destructionAnim = Object.Instantiate(anim, gameObject.transform.position, Quaternion.identity);
		GameController.Instance.DestroyDelayed(destructionAnim, TTL);
		Destroy(gameObject);
	}

    /// <summary>
    /// The velocity is negative while falling. For metal, stone and wood crates, below -30 plays
    /// the high sound, below -20 the medium one and below -10 the low one, so -25 gives medium and
    /// -5 gives nothing. Barrels and small crates play their single sound at any speed.
    /// </summary>
    public void PlayFallSound(float velocity) {
        switch(Type) {
            case CrateType.Metal:
                if (velocity < -30) {
			        GameSoundManager.PlaySound(SoundType.CrateMetalFallHigh);
                } else if (velocity < -20) {
			        GameSoundManager.PlaySound(SoundType.CrateMetalFallMed);
                } else if (velocity < -10) {
			        GameSoundManager.PlaySound(SoundType.CrateMetalFallLow);
                }
                break;
            case CrateType.Stone:
                if (velocity < -30) {
			        GameSoundManager.PlaySound(SoundType.CrateStoneFallHigh);
                } else if (velocity < -20) {
			        GameSoundManager.PlaySound(SoundType.CrateStoneFallMed);
                } else if (velocity < -10) {
			        GameSoundManager.PlaySound(SoundType.CrateStoneFallLow);
                }
                break;
            case CrateType.Wood:
                if (velocity < -30) {
			        GameSoundManager.PlaySound(SoundType.CrateWoodFallHigh);
                } else if (velocity < -20) {
			        GameSoundManager.PlaySound(SoundType.CrateWoodFallMed);
                } else if (velocity < -10) {
			        GameSoundManager.PlaySound(SoundType.CrateWoodFallLow);
                }
                break;
            case CrateType.BarrelTall:
            case CrateType.BarrelRound:
                GameSoundManager.PlaySound(SoundType.BarrelFall);
                break;
            case CrateType.Small:
                GameSoundManager.PlaySound(SoundType.SmallCrateFall);
                break;
        }
    }
}
