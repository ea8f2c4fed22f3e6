/*
 * Precomputes presetSize random vectors inside the min–max box and hands them out in a repeating
 * cycle through random, so reads make no new random calls.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3RandomBox {
	public Vector3 presetMinRange = Vector3Tool.zero;
	public Vector3 presetMaxRange = Vector3Tool.one;
	public int presetSize = 100;
	
	private Vector3[] _presets;
	private int _presetReadIndex = 0;

	public Vector3RandomBox () {
		UpdatePreset();
	}

	public Vector3RandomBox (Vector3 presetMinRange, Vector3 presetMaxRange, int presetSize = 100) {
		this.presetMinRange = presetMinRange;
		this.presetMaxRange = presetMaxRange;
		this.presetSize = presetSize;
		UpdatePreset();
	}

	/// <summary>
	/// Reallocates only when the size has changed and keeps the read position; call it again after
	/// editing the ranges or the size, or the old values keep cycling.
	/// </summary>
	public Vector3RandomBox UpdatePreset () {
		if (_presets == null || _presets.Length != presetSize) {
			_presets = new Vector3[presetSize];
		}
		for (int i = 0; i < presetSize; i++) {
			_presets[i] = presetMinRange.Random(presetMaxRange);
		}
		return this;
	}
	
	public Vector3 random {
		get {
			Vector3 v = _presets[_presetReadIndex++];
			if (_presetReadIndex >= _presets.Length) {
				_presetReadIndex = 0;
			}
			return v;
		}
	}
}
