/*
 * Hands out two shared static builders, each cleared before it is returned; callers who need two
 * strings at once use sb and sb2 so that one does not wipe the other.
 */
using System.Text;

public static class StringBuilderTool {

	public static StringBuilder sb = new StringBuilder();
	public static StringBuilder sb2 = new StringBuilder();
	
	public static StringBuilder empty {
		get {
			return sb.Remove(0, sb.Length);
		}
	}
	public static StringBuilder empty2 {
		get {
			return sb2.Remove(0, sb2.Length);
		}
	}

	public static StringBuilder Empty () {
		return sb.Remove(0, sb.Length);
	}
	public static StringBuilder Empty2 () {
		return sb2.Remove(0, sb2.Length);
	}
	public static StringBuilder Empty (this StringBuilder sb) {
		return sb.Remove(0, sb.Length);
	}
}
