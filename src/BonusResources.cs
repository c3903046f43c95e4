/*
 * Keeps the last awakened instance as Instance, holding bonus prefabs. Awake turns the serialized
 * crate-effect pairs into a dictionary with a key for every CrateType, null where no pair is
 * given, and the later pair winning on a duplicate key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusResources : MonoBehaviour
{
	public static BonusResources Instance { get; private set; }

	public GameObject coinNutMidas;
	public GameObject duck;
	public GameObject genericBonusEffect;

	[Serializable]
	public struct crateDestroyEffect
	{
		public CrateType key;
		public GameObject value;
	};
	public crateDestroyEffect[] crateDestroyEffectElements;
	public Dictionary<CrateType, GameObject> crateDestroyEffects;

	void Awake()
	{
		Instance = this;

		crateDestroyEffects = new Dictionary<CrateType, GameObject>();
		foreach (CrateType type in Enum.GetValues(typeof(CrateType))) {
			crateDestroyEffects[type] = null;
		}
		foreach (crateDestroyEffect item in crateDestroyEffectElements) {
			crateDestroyEffects[item.key] = item.value;
		}
	}
}
