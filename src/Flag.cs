/*
 * Holds an int bit mask; the constructor ORs all its arguments together, and Check is true when
 * any of the given bits is set.
 */
using UnityEngine;

public class Flag {
	public int value;

	public Flag () {
	}
	public Flag (params int[] flags) {
		if (flags != null) {
			int i = 0, n = flags.Length;
			while (i < n) {
				value |= flags[i++];
			}
		}
	}
	public bool Check (int flag) {
		return (value & flag) != 0;
	}
	public void Set (int flag) {
		value |= flag;
	}
	public void Remove (int flag) {
		value &= ~flag;
	}
}
