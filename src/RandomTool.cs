/*
 * Returns true with a chance of about percent, so 0.25 passes roughly a quarter of calls.
 */
using UnityEngine;

public static class RandomTool
{
	public static bool Percent(float percent) { return Random.Range(0f, 1f) <= percent; }
}
