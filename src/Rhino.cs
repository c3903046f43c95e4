/*
 * Pushes the rhino along its negative local right axis, but only while touching ground or obstacle
 * layers. Update checks contact into canRun, and FixedUpdate applies the force.
 */
using UnityEngine;

public class Rhino : MonoBehaviour
{
    private Rigidbody2D rb;
    private Collider2D coll;

    public float runForce;

    private bool canRun = true;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<BoxCollider2D>();
    }

    void FixedUpdate()
    {
        if(canRun)
        {
            rb.AddForce(-transform.right * runForce);
        }
    }

    void Update()
    {
        canRun = Physics2D.IsTouchingLayers(coll, LayerMask.GetMask("Ground", "StaticObstacles", "DynamicObstacles"));
    }
}
