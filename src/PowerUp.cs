/*
 * Holds a randomly rolled bonus that a Player-tagged collider collects by touching it.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public IBonus assignedBonus;

    void Start()
    {
        assignedBonus = BonusManager.BonusRoll();
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag != "Player")
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so the pickup below still runs.
        Destroy(this.gameObject);

        BonusManager.PickUpBonus(assignedBonus);
    }
}
