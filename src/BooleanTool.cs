/// <summary>
/// Converts a bool to 1 or 0, and any nonzero int to true.
/// </summary>
public static class BooleanTool {

	public static int ToInteger (this bool boolean) {
		return boolean ? 1 : 0;
	}
	public static bool Parse (this int i) {
		return i == 0 ? false : true;
	}
}
