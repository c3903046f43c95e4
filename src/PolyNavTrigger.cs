/*
 * Switches on navigation agents when an object tagged Player enters this 2D trigger.
 */
using UnityEngine;

public class PolyNavTrigger : MonoBehaviour
{
	public PolyNavAgent[] agentsList;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Player")
		{
			var agents = agentsList;
			// An unset or empty list falls back to agents on this object and its children.
			if (agents == null || agents.Length <= 0)
			{
				agents = GetComponentsInChildren<PolyNavAgent> ();
			}

			if (agents != null && agents.Length >= 0)
			{
				foreach (var agent in agents)
				{
					if (agent)
                    {
						agent.enabled = true;
                    }
				}
			}

		}
	}
}
