/*
 * Adds AdditionalForce to the player's rigidbody every physics step it stays in this trigger,
 * until game over.
 */
using UnityEngine;
using DG.Tweening;

public class HyperSpeed : MonoBehaviour 
{
	public Vector2 AdditionalForce;
	void OnTriggerStay2D(Collider2D coll)
	{
		if (GameController.IsGameOver)
		{
			return;
		}

		var p = coll.attachedRigidbody.GetComponent<Player>();
		if (p)
		{
            Debug.Log("dadsad");
            coll.attachedRigidbody.AddForce(AdditionalForce);
		}
	}
}
