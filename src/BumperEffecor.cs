using UnityEngine;

/// <summary>
/// This only holds a player reference. All of its Unity callbacks are empty.
/// </summary>
public class BumperEffecor : MonoBehaviour {
	public Player player;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate(){
	}
}
