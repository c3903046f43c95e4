/*
 * Handles the player's hit trigger. While something overlaps, nothing happens after game over; a
 * Charge bonus without canUseSuper supercharges the player; Dynamic Obstacles kill by hit and
 * PitZone by falling. An active bonus absorbs a deadly contact and expires instead, and
 * invulnerability ignores it. Otherwise IsGameOver is set, the Death animation loops and
 * DoGameOverStuff runs after its third loop.
 */
using UnityEngine;
using Spine;
using DG.Tweening;

public class HitZone : MonoBehaviour 
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (GameController.IsGameOver)
        {
            return;
        }

        // This runs before the layer checks, so while it holds, any overlap supercharges and no
        // death is possible.
        if (BonusManager.currentBonus.Id == Bonus.Charge && !GameController.Instance.player.canUseSuper)
        {
            GameController.Instance.player.SuperCharge();
            return;
        }

        if (LayerMask.LayerToName(coll.gameObject.layer) == "Dynamic Obstacles")
        {
            PlayerDeathByHit();
            return;
        }

        if (LayerMask.LayerToName(coll.gameObject.layer) == "PitZone")
        {
            PlayerDeathByFallInPit();
            return;
        }
    }


    void PlayerDeathByFallInPit()
    {
        Player p = transform.parent.gameObject.GetComponent<Player>();

        if (BonusManager.currentBonus.Id != Bonus.Empty)
        {
            // In a pit the bonus is spent and the player is reset through Reset, rather than
            // dying.
            BonusManager.ExpireCurrentBonus();
            p.Reset();
            return;
        }

        if (GameController.Instance.player.invulnerability)
        {
            return;
        }

        // Setting this first makes later OnTriggerStay2D calls return early, so the death runs
        // once.
        GameController.IsGameOver = true;

        var trackEntry = p.skeleton.state.SetAnimation(0, "Death", true);
        GameSoundManager.PlaySound(SoundType.HeroStun);

        p.deathPos = this.transform.position;

        // The animation loops, so Complete fires on each pass; game over is reported when the loop
        // count reaches 3.
        trackEntry.Complete += (state, index, count) =>
        {
            if (count == 3)
            {
                GameController.Instance.DoGameOverStuff("Pit");
            }
        };
    }

    void PlayerDeathByHit()
    {
        GameSoundManager.PlaySound(SoundType.CharHitByObject);

        if (BonusManager.currentBonus.Id != Bonus.Empty)
        {
            BonusManager.ExpireCurrentBonus();

            return;
        }

        if (GameController.Instance.player.invulnerability)
        {
            return;
        }

        Player p = transform.parent.gameObject.GetComponent<Player>();

        GameController.IsGameOver = true;

        var trackEntry = p.skeleton.state.SetAnimation(0, "Death", true);

        Rigidbody2D rig = p.gameObject.GetComponent<Rigidbody2D>();
        // Zeroing velocity first makes the knock-back (-300, 800) the same whatever the speed was.
        rig.velocity = Vector2.zero;
        rig.AddForce(new Vector2(-300, 800));

        CircleCollider2D coll = p.gameObject.GetComponent<CircleCollider2D>();
        coll.enabled = false;
        coll.sharedMaterial = Resources.Load("Physics2D/Sticky") as PhysicsMaterial2D;
        coll.enabled = true;
        // The body moves to the Physical Effects layer, so it no longer matches the Dynamic
        // Obstacles or PitZone checks.
        coll.gameObject.layer = LayerMask.NameToLayer("Physical Effects");

        p.transform.Find("Bumper").gameObject.SetActive(false);

        GameSoundManager.PlaySound(SoundType.HeroStun);

        p.deathPos = this.transform.position;

        trackEntry.Complete += (state, index, count) =>
        {
            if (count == 3)
            {
                GameController.Instance.DoGameOverStuff("Hit");
            }
        };
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Entering a trigger in the charge state plays the bump sound once, while OnTriggerStay2D
        // does the supercharge.
        if (BonusManager.currentBonus.Id == Bonus.Charge && !GameController.Instance.player.canUseSuper)
        {
            GameSoundManager.PlaySound(SoundType.ChargeCrateBump);
           
            return;
        }
    }
}
