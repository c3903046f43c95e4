using System;
using System.Collections;
using UnityEngine;

public static class Timer
{
	// waits, calls, and repeats when asked; start it as a coroutine
	public static IEnumerator Start(float seconds, bool repeat, Action action)
	{
		do {
			yield return new WaitForSeconds(seconds);
			action();
		} while (repeat);
	}

	public static IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
