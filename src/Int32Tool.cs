/*
 * Casts an int to enum type T through Enum.ToObject, which accepts values no member defines.
 */
using System;

public static class Int32Tool {
	public static T ToEnum<T> (this int int32) {
		return (T)Enum.ToObject(typeof(T), int32);
	}
}
