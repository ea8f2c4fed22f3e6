/*
 * Pre-rolls presetSize floats between the two bounds and hands them out in order. The same
 * sequence repeats until UpdatePreset rolls new values.
 */
using UnityEngine;

[System.Serializable]
public class floatRandomBox
{
	float[] _presets;
	int _presetReadIndex = 0;
	public float presetMinRange = 0f;
	public float presetMaxRange = 1f;
	public int presetSize = 100;
	public floatRandomBox() { UpdatePreset(); }
	public floatRandomBox(float presetMinRange, float presetMaxRange, int presetSize = 100) { this.presetMinRange = presetMinRange; this.presetMaxRange = presetMaxRange; this.presetSize = presetSize; UpdatePreset(); }
	public floatRandomBox UpdatePreset()
	{
		// The array is reallocated only when presetSize has changed, and the read index is kept
		// either way.
		if (_presets == null || _presets.Length != presetSize) { _presets = new float[presetSize]; }
		for (int f = 0; f < presetSize; f++) { _presets[f] = Random.Range(presetMinRange, presetMaxRange); }
		return this;
	}
	public float random
	{
		get
		{
			float value = _presets[_presetReadIndex++];
			if (_presetReadIndex >= _presets.Length) { _presetReadIndex = 0; }
			return value;
		}
	}
}
