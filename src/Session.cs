/*
 * Keeps one persistent Session object that is created on first access to Instance and survives
 * scene loads. It holds run-wide counters, screen names, a config flag and a level price cache.
 */
using System.Collections.Generic;
using UnityEngine;

// lives for the whole run
public class Session : MonoBehaviour
{
	private static Session instance;

	public int timesRun;
	public string LoaderScreenName = string.Empty;
	public string menuInitiallyOpenScreen = string.Empty;
	public bool deleteConfigFile;
	public Dictionary<int, int> levelsPriceCache;

	public static Session Instance
	{
		get {
			// Unity's bool check treats a destroyed Session as missing, so a fresh one is created
			// in its place.
			if (!instance) {
				instance = new GameObject("Session").AddComponent<Session>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}
