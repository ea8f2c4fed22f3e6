/// <summary>
/// Maps '1' through '9' to their digit values and '-' to -1; every other character, '0' included,
/// gives 0.
/// </summary>
public static class CharTool {
	public static int ToInteger (this char c) {
		switch (c) {
			case '-': return -1;
			case '1': return 1;
			case '2': return 2;
			case '3': return 3;
			case '4': return 4;
			case '5': return 5;
			case '6': return 6;
			case '7': return 7;
			case '8': return 8;
			case '9': return 9;
		}
		return 0;
	}
}
