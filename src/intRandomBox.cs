/*
 * Pre-rolls presetSize integers and serves them in a repeating cycle until UpdatePreset rerolls
 * them. The array is reallocated only when presetSize changes.
 */
using UnityEngine;

[System.Serializable]
public class intRandomBox
{
	int[] _presets;
	int _presetReadIndex = 0;
	public int presetMinRange = 0;
	public int presetMaxRange = 100;
	public int presetSize = 100;
	public intRandomBox() { UpdatePreset(); }
	public intRandomBox(int presetMinRange, int presetMaxRange, int presetSize = 100) { this.presetMinRange = presetMinRange; this.presetMaxRange = presetMaxRange; this.presetSize = presetSize; UpdatePreset(); }
	public intRandomBox UpdatePreset()
	{
		if (_presets == null || _presets.Length != presetSize) { _presets = new int[presetSize]; }
		// The upper bound is exclusive for int Random.Range, so the defaults give 0 to 99.
		for (int f = 0; f < presetSize; f++) { _presets[f] = Random.Range(presetMinRange, presetMaxRange); }
		return this;
	}
	public int random
	{
		get
		{
			// With size 3, reads go through slots 0, 1, 2, then 0 again.
			int value = _presets[_presetReadIndex++];
			if (_presetReadIndex >= _presets.Length) { _presetReadIndex = 0; }
			return value;
		}
	}
}
