/// <summary>
/// A value that bounces between rangeMin and rangeMax; setting range gives a span symmetric about
/// zero.
/// </summary>
[System.Serializable]
public class floatPingPong
{
	public float value = 0;
	public float rangeMin = 0;
	public float rangeMax = 0;
	public float direction = 1;
	public floatPingPong() { }
	public float range { set { rangeMin = -value; rangeMax = value; } }
	public void Reset() { value = 0; direction = 1; }
	public float Update(float addValue)
	{
		value += addValue * direction;
		// With rangeMax 1, value 0.8 and an add of 0.5, the value becomes 1 and the direction
		// reverses.
		if (value <= rangeMin) { value = rangeMin; direction = -direction; }
		else if (value >= rangeMax) { value = rangeMax; direction = -direction; }
		return value;
	}
}
