/*
 * Spawns active with an activeProbability percent chance. Picking it up releases a physics-driven
 * coin, then the "Crash" animation plays and the object deactivates when it completes. isPickedUp
 * makes PickUp and Crash run at most once.
 */
using UnityEngine;

using Spine;

public class FrozenPickup : MonoBehaviour
{
    private bool isPickedUp;

    public GameObject normalCoinPrefab;

    public int activeProbability = 50;

    private SkeletonAnimation skeleton;

    void Awake()
    {
        // The roll is 0 to 99, so 50 disables it on 50 to 99 (half the time), and 100 never
        // disables it.
        if(Random.Range(0, 100) >= activeProbability)
        {
            gameObject.SetActive(false);
        }

        skeleton = GetComponent<SkeletonAnimation>();
    }

    public void PickUp()
    {
        if(isPickedUp)
        {
            return;
        }

        GameObject clonedCoin = Instantiate(normalCoinPrefab, transform.position, transform.rotation);
        clonedCoin.SetActive(true);
        Rigidbody2D coinRb = clonedCoin.GetComponent<Rigidbody2D>();
        coinRb.isKinematic = false;
        coinRb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        Crash();
    }

    public void Crash()
    {
        if(isPickedUp)
        {
            return;
        }

        // The flag is set before subscribing, so repeat calls return and the handler is attached
        // only once.
        isPickedUp = true;
        skeleton.state.SetAnimation(0, "Crash", false);
        skeleton.state.Complete += OnCrashComplete;
    }

    private void OnCrashComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {   
        gameObject.SetActive(false);
    }
}
