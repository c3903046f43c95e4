using UnityEngine;

// the black-hole effect on the hero
public class BlackHoleBehavior : MonoBehaviour
{
	public GameObject effect;

	public void StartAnim()
	{
		effect.SetActive(true);
	}

	public void StopAnim()
	{
		effect.SetActive(false);
	}
}
