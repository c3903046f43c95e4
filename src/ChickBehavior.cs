/*
 * Pins the object's world y to globalFixedPositionY every frame and leaves x as it is.
 */
using UnityEngine;

public class ChickBehavior : MonoBehaviour {
	public float globalFixedPositionY;
	void Update () {
		float deltaY = globalFixedPositionY - transform.position.y;
			transform.position = new Vector3 (transform.position.x, transform.position.y + deltaY,
			                                  transform.localPosition.z);

	}
}
