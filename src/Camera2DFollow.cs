/*
 * Moves the camera smoothly toward a point lookAheadRightFactor units ahead of the target and
 * lookAheadUpFactor units above it. Start records the target's starting height and detaches the
 * camera from its parent.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Camera2DFollow : MonoBehaviour {

	public Transform target;
	public float damping = 1;
	public float lookAheadRightFactor = 3;
	public float lookAheadUpFactor = 3;
	public float lookAheadYThreshold = 0.5f;
	public float lookAheadReturnSpeed = 0.5f;

	private Vector3 m_LastTargetPosition;
	private Vector3 m_CurrentVelocity;
	private Vector3 m_LookAheadPos;

	private Vector3 targetInitialPosition;

	// Use this for initialization
	private void Start()
	{
		
		targetInitialPosition =  m_LastTargetPosition = target.position;
		transform.parent = null;
	}

	// Update is called once per frame
	private void Update()
	{
			m_LookAheadPos = lookAheadRightFactor * Vector3.right;

	
		Vector3 aheadDirectionOfHeroY;
		// The camera follows height changes only past the threshold, or during Moonwalk. For
		// example, with a threshold of 0.5, a start y of 0 and an up factor of 3, a target at y
		// 0.3 gives 3, and one at y 1 gives 4.
		if (Mathf.Abs (target.position.y - targetInitialPosition.y) > lookAheadYThreshold || BonusManager.currentBonus.Id == Bonus.Moonwalk) {
			aheadDirectionOfHeroY = new Vector3 (0, target.position.y + lookAheadUpFactor, 0);
		} else {
			aheadDirectionOfHeroY = new Vector3 (0, targetInitialPosition.y + lookAheadUpFactor, 0);
		}

		Vector3 aheadTargetPos = new Vector3 (target.position.x + m_LookAheadPos.x, aheadDirectionOfHeroY.y, transform.position.z);
		// Here damping acts as the approximate time to reach the target point.
		Vector3 newPos = Vector3.SmoothDamp (transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);
		
		transform.position = newPos;

		m_LastTargetPosition = target.position;
	}

}
