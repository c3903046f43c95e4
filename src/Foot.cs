/*
 * Tracks the player's foot contact and landings. Each physics step sets isOnGround from contact
 * with ground and obstacle layers. Entering a listed layer resets the jump count and plays bump or
 * landing effects. Entering a pit zone instead swaps the parent's layer to PlayerInPit, and
 * exiting restores Player. Staying in contact plays footsteps at sprint-dependent intervals and
 * reports standing on a crate. All trigger handlers stop early once the game is over.
 */
using UnityEngine;
using Spine;

using System.Linq;

public class Foot : MonoBehaviour
{
    private BoxCollider2D footCollider;
    
    private float nextFootstepTime;

    private const float footstepAddTime = 0.35f;
    private const float footstepRunAddTime = 0.17f;

    public Player player;

    private int layersMask;
    private readonly string[] layers = new string[]
    {
        "Ground",
        "Static Obstacles",
        "Dynamic Obstacles",
        "PitZone"
    };

    private int layerDynamicObstacles;
    private int layerPitzone;
    private int layerPlayerInPit;

    public bool isOnGround = true;
    
    void Awake()
    {
        // PitZone is excluded from the ground mask so standing in a pit never counts as grounded.
        // The layers array still includes it for the trigger filter.
        layersMask = LayerMask.GetMask(layers.Where(e => e != "PitZone").ToArray());
        
        layerDynamicObstacles = LayerMask.NameToLayer("Dynamic Obstacles");
        layerPitzone = LayerMask.NameToLayer("PitZone");
        layerPlayerInPit = LayerMask.NameToLayer("PlayerInPit");

        footCollider = GetComponent<BoxCollider2D>();
    }

    void FixedUpdate()
    {
        isOnGround = Physics2D.IsTouchingLayers(footCollider, layersMask);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(GameController.IsGameOver)
        {
            // At game over, entering a trigger also turns off the dash state on slamTrail.
            player.slamTrail.SetBool("IsDashing", false);
            return;
        }

        string layer = LayerMask.LayerToName(coll.gameObject.layer);

        if(!layers.Contains(layer))
        {
            return;
        }

        // if pit zone and not score head start
        if(coll.gameObject.layer == layerPitzone && !BonusManager.IsScoreHeadStartActive && gameObject.transform.parent.gameObject.layer != layerPlayerInPit)
        {
            // Entering a pit switches the parent's layer and returns before the landing logic, so
            // the jump count is not reset. This only happens without an active score head start
            // and when the parent is not already in the pit.
            gameObject.transform.parent.gameObject.layer = layerPlayerInPit;

            return;
        }

        if(player.TimesJumped > 1)
        {
            ParticleSystem bumpPS = player.transform.FindChild("Particle System Bump").GetComponent<ParticleSystem>();
            // The bump particle speed is half the bump force, and particles only play above 2. For
            // example, a BumpForce of 6 gives 3 and plays, while 4 gives 2 and does not.
            bumpPS.startSpeed = player.BumpForce / 2;

            if(bumpPS.startSpeed > 2)
            {
                bumpPS.Play();
            }

            player.GetComponentInChildren<Bumper>().Bump();

            player.slamTrail.SetBool("IsDashing", false);

            GameSoundManager.PlaySound(SoundType.BumpCharExplosion);
        }

        if(player.TimesJumped > 0)
        {
            GameSoundManager.PlaySound(SoundType.LandCharFoot);
            player.skeleton.state.SetAnimation(0, "Run", true);
        }

        // Every accepted landing contact resets the jump count, so the next jump starts from zero.
        player.TimesJumped = 0;
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if(GameController.IsGameOver)
        {
            return;
        }

        if(coll.gameObject.layer == layerPitzone && gameObject.transform.parent.gameObject.layer == layerPlayerInPit)
        {
            // The parent is restored to the Player layer only if the pit had switched it.
            gameObject.transform.parent.gameObject.layer = LayerMask.NameToLayer("Player");
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if(GameController.IsGameOver)
        {
            return;
        }

        if(layerDynamicObstacles == coll.gameObject.layer)
        {
            NotificationManager.Notify(GameEventType.HeroOnCrate, 0f);
        }

        if(nextFootstepTime <= Time.time)
        {
            // A step at time 10 schedules the next one at 10.35 when walking, or at 10.17 when
            // sprinting.
            nextFootstepTime = Time.time + (player.isSprinting ? footstepRunAddTime : footstepAddTime);
            GameSoundManager.PlaySound(SoundType.HeroStep);
        }
    }
}
