/*
 * True when bit 1 << layer is set in mask.
 */
using UnityEngine;

public static class Helper 
{
	public static bool IsLayerInMask(int mask, int layer)
	{
		return ((mask & (1 << layer)) != 0);
	}
}
