/*
 * Formats with one decimal place and drops a zero decimal, so 2.0 gives "2" and 2.5 stays "2.5".
 */
using System;
using System.Globalization;
using UnityEngine;

public static class DoubleTool {
	
	public static string ToStringN_ (this double _double) {
		return _double.ToString("N1").Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0", string.Empty);
	}
}
