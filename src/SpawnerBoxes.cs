/*
 * While doSpawn is set and the game is not over, places randomly chosen box prefabs along x.
 * Spawned boxes reach up to distanceAhead beyond the hero, and each box sits a random minGap to
 * maxGap past the previous one.
 */
using UnityEngine;

// puts boxes ahead of the hero as he runs
public class SpawnerBoxes : MonoBehaviour {
	public bool doSpawn = false;
	public GameObject[] boxPrefabs;
	public float distanceAhead = 25f;
	public float minGap = 8f;
	public float maxGap = 16f;
	public float spawnY = 0f;

	private float nextSpawnX = float.NaN;

	void Update () {
		if (!doSpawn || GameController.IsGameOver) {
			return;
		}

		float heroX = GameController.Instance.player.transform.position.x;
		// NaN marks the first active frame. The first spawn point is set exactly distanceAhead
		// ahead, so a hero at x 3 gives 28, and nothing spawns until the hero moves past x 3.
		if (float.IsNaN(nextSpawnX)) {
			nextSpawnX = heroX + distanceAhead;
		}

		// This is a loop, so if the hero jumps far in one frame, several boxes are placed at once
		// to fill the gap.
		while (nextSpawnX < heroX + distanceAhead) {
			GameObject box = Instantiate(boxPrefabs[Random.Range(0, boxPrefabs.Length)], new Vector3(nextSpawnX, spawnY, 0f), Quaternion.identity);
			box.SetActive(true);
			nextSpawnX += Random.Range(minGap, maxGap);
		}
	}
}
