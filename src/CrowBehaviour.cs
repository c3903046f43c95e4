/*
 * Runs a crow that idles or walks until the player enters its trigger, then plays "Ispug" with a
 * random speech animation and flies toward a target point. Start picks a random facing, a target
 * point and either Idle or Walking. FixedUpdate applies forces based on the state field. The
 * completion callback attached in OnTriggerEnter2D switches that field to Flying.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class CrowBehaviour : MonoBehaviour
{
    private SkeletonAnimation bodyAnim;
    private SkeletonAnimation speechAnim;

    private List<string> speechAnimNames = new List<string>();
    private List<string> idleStatesList = new List<string>(){"Idle1", "Idle2", "Idle3", "Idle4", "Main"};
    private List<string> movingStatesList = new List<string>(){"Walk1", "Walk2"};

    private Vector3 moveTowards;

    private Rigidbody2D rb;
    private float walkMoveForce = 5f;
    public float walkMaxSpeed = 3f;

    private float flyMoveForce = 50;
    public float flyMaxSpeed = 10f;

    private GameObject body;

    public float minSilenceTime = 1f;
    public float maxSilenceTime = 3f;


    private States state;

    private enum States
    {
        Idle,
        Walking,
        Scared,
        Flying
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        
        body = transform.Find("Body").gameObject;
        bodyAnim = body.GetComponent<SkeletonAnimation>();
        
        speechAnim = transform.Find("Speech").GetComponent<SkeletonAnimation>();

        // Every animation name in the speech skeleton is collected so SaySomething can pick among
        // them.
        foreach(Spine.Animation a in speechAnim.skeleton.Data.Animations.Items)
        {
            speechAnimNames.Add(a.Name);
        }

        bodyAnim.state.ClearTracks();
        bodyAnim.Skeleton.SetToSetupPose();

        int movingDirectionMultiplier;

        // There is an even chance of aiming 100 units right, with the sprite flipped by a negative
        // x scale, or 100 units left.
        if(Random.value >= 0.5f)
        {
            movingDirectionMultiplier = 100;
            transform.localScale = new Vector3(-1f, 1f);
        }
        else
        {
            movingDirectionMultiplier = -100;
        }

        // Random.Range on ints excludes the maximum, so the target is always 50 to 199 units
        // higher. For example, a crow at (0,0) that rolled right aims at a point such as (100,
        // 120).
        moveTowards = new Vector3(transform.position.x + movingDirectionMultiplier, transform.position.y + Random.Range(50, 200));

        if(Random.value >= 0.5f)
        {
            state = States.Idle;
            bodyAnim.state.SetAnimation(0, idleStatesList[Random.Range(0, idleStatesList.Count)], true);
        }
        else
        {
            state = States.Walking;
            bodyAnim.state.SetAnimation(0, movingStatesList[Random.Range(0, movingStatesList.Count)], true);
        }
    }

    private void SetNextSpeechTime()
    {
        
    }

    void Update()
    {
        
    }

    void FixedUpdate()
    {
        if(state == States.Walking)
        {
            // Force is only added while horizontal speed is below walkMaxSpeed, which roughly caps
            // walking speed. The sign of dir pushes toward the target's x.
            if(walkMaxSpeed > Mathf.Abs(rb.velocity.x))
            {
                float dir = Mathf.Sign(moveTowards.x - transform.position.x);
                rb.AddForce(dir * Vector2.right * walkMoveForce);
            }
        }

        if(state == States.Flying)
        {
            // Atan2(dx, dy) gives the angle measured from the up axis. A target straight to the
            // right gives 90 degrees, so rotation becomes 270.
            float direction = Mathf.Atan2(moveTowards.x - transform.position.x, moveTowards.y - transform.position.y);
            float rotation = 360 - (Mathf.Rad2Deg * direction);

            // angle offset
            int offset = transform.localScale.x > 0 ? -90 : 0;

            // Slerping 5% of the way each physics step eases the body toward the target angle
            // instead of snapping.
            body.transform.rotation = Quaternion.Slerp(body.transform.rotation, Quaternion.Euler(0, 0, rotation + offset), 0.05f);

            // The speed cap checks only vertical velocity.
            if(flyMaxSpeed > Mathf.Abs(rb.velocity.y))
            {
                rb.AddForce( (moveTowards - transform.position).normalized * flyMoveForce );
            }
        }
    }

    private void SaySomething()
    {
        // Looping is off, so one speech line plays once.
        speechAnim.state.SetAnimation(0, speechAnimNames[Random.Range(0, speechAnimNames.Count)], false);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {   
        if(coll.gameObject.tag == "Player")
        {
            // The delegate is declared first so the lambda body can refer to it and unsubscribe
            // itself.
            Spine.AnimationState.CompleteDelegate complete = null;

            bodyAnim.state.ClearTracks();
            bodyAnim.Skeleton.SetToSetupPose();
            bodyAnim.state.SetAnimation(0, "Ispug", false);
            // The time scale is not reset in the shown code, so the later Fly animation also runs
            // at 1.2.
            bodyAnim.state.TimeScale = 1.2f;

            SaySomething();

            // after "Ispug" animation loop set fly animation
            complete = delegate(Spine.AnimationState state, int index, int count)
            {
                state.ClearTracks();
                bodyAnim.Skeleton.SetToSetupPose();
                // Removing the handler makes the switch to Fly happen only once per subscription.
                state.Complete -= complete;
                state.SetAnimation(0, "Fly", true);
                // The delegate parameter named state shadows the field, so this.state is required
                // to reach the field.
                this.state = States.Flying;
            };

            bodyAnim.state.Complete += complete;
        }
    }
}
