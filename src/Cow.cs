/*
 * Switches the cow's Spine animation by contact: touching a ground or obstacle layer loops "Idle",
 * and leaving one loops "Vshoke".
 */
using UnityEngine;

public class Cow : MonoBehaviour
{
    private SkeletonAnimation anim;

    private int layerMask;

    void Awake()
    {
        layerMask = LayerMask.GetMask("Ground", "StaticObstacles", "DynamicObstacles");
    }

    void Start()
    {
        anim = GetComponent<SkeletonAnimation>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(Helper.IsLayerInMask(layerMask, coll.gameObject.layer))
        {
            // Clearing the tracks and restoring the setup pose first keeps bones from the previous
            // animation from carrying into Idle.
            anim.state.ClearTracks();
            anim.skeleton.SetToSetupPose();

            anim.state.SetAnimation(0, "Idle", true);
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if(Helper.IsLayerInMask(layerMask, coll.gameObject.layer))
        {
            anim.state.SetAnimation(0, "Vshoke", true);
        }
    }
}
