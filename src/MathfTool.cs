/// <summary>
/// Absolute value of an int or a float, found by a sign test.
/// </summary>
public class MathfTool
{
	public static int Abs(int value) { return value >= 0 ? value : -value; }
	public static float Abs(float value) { return value >= 0 ? value : -value; }
}
