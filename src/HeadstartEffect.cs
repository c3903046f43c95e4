/*
 * Removes obstacles the headstart trigger touches: crates explode through CrateBehavior, others
 * are destroyed.
 */
using UnityEngine;

public class HeadstartEffect : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D other)
	{	
		// OR-ing the layer bit leaves the mask unchanged only when that layer is already in it.
		if (LayerMask.GetMask("Dynamic Obstacles", "Static Obstacles") == (LayerMask.GetMask("Dynamic Obstacles", "Static Obstacles") | (1 << other.gameObject.layer)))
		{
			var crateBehavior = other.gameObject.GetComponent<CrateBehavior>();
			if (!crateBehavior)
			{
				Destroy(other.gameObject);
				return;
			}

			crateBehavior.EffectExplode();
		}
	}
}
