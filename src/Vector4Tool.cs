/*
 * Exposes Vector4.zero as a static readonly field.
 */
using UnityEngine;

public static class Vector4Tool {
	public static readonly Vector4 zero = Vector4.zero;
}
