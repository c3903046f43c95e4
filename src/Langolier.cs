/*
 * Clears whatever reaches it: tile parts one at a time, the whole tile root with its last part,
 * the player by ending the game, anything else by Destroy.
 */
using UnityEngine;
using System.Linq;

public class Langolier : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "TilePart")
		{
			var destroyingPartObj = coll.gameObject;
			var allTiles = destroyingPartObj.transform.root.gameObject.GetComponentsInChildren<Transform>();
			var allTilePartsCount = allTiles.Count(i => i.gameObject.tag == "TilePart");

			if(allTilePartsCount <= 1)
			{
				Destroy(destroyingPartObj.transform.root.gameObject);
				return;
			}

			// Destroy is deferred to the end of the frame, so untagging keeps this part out of
			// counts made by other parts later in the same frame.
			destroyingPartObj.tag = "Untagged";
			Destroy(destroyingPartObj);
		}
		else if (coll.gameObject.tag == "Player")
		{
			GameController.IsGameOver = true;
			GameController.Instance.DoGameOverStuff("Langolier");
		}
		else
		{
			Destroy(coll.gameObject);
		}
	}
}
