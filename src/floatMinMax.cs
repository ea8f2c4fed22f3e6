/*
 * A serializable float range with clamping, inclusive containment and a random pick.
 */
using UnityEngine;

[System.Serializable]
public class floatMinMax
{
	public float min = 0;
	public float max = 0;
	public floatMinMax() { }
	public floatMinMax(float min, float max) { this.min = min; this.max = max; }
	public float Clamp(float value) { return Mathf.Clamp(value, min, max); }
	public bool Contains(float value) { return min <= value && max >= value; }
	/// <summary>
	/// Unity's float Random.Range can return either bound.
	/// </summary>
	public float random { get { return Random.Range(min, max); } }
}
