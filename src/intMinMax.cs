/*
 * A serializable integer range with clamping, inclusive containment and a random pick.
 */
using UnityEngine;

[System.Serializable]
public class intMinMax
{
	public int min = 0;
	public int max = 0;
	public intMinMax() { }
	public intMinMax(int min, int max) { this.min = min; this.max = max; }
	public int Clamp(int value) { if (value < min) { value = min; } else if (value > max) { value = max; } return value; }
	public bool Contains(int value) { return min <= value && max >= value; }
	/// <summary>
	/// Unity's int Random.Range excludes its upper bound, so adding 1 makes (1, 6) yield 1 to 6.
	/// </summary>
	public int random { get { return Random.Range(min, max + 1); } }
}
