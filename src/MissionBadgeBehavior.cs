using UnityEngine;

public class MissionBadgeBehavior : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void onComplete()
	{
		// Destroys the whole badge GameObject, not just this component.
		Destroy(this.gameObject);
	}
}
