/*
 * Keeps this object at a fixed x distance from the object tagged Player. Its own y and z stay as
 * they were.
 */
using UnityEngine;

public class UserFollow : MonoBehaviour {

	Transform user;
	float xDelta;

	void Start () {
		user = GameObject.FindWithTag("Player").transform;
		xDelta = transform.position.x - user.position.x;

	}

	void Update () {
		transform.position = new Vector3(user.position.x + xDelta, transform.position.y, transform.position.z); 		

	}


}
