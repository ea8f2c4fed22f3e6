/// <summary>
/// Steps value toward target by a fixed amount per Update; isChanged latches when a step happens
/// and clears when read.
/// </summary>
[System.Serializable]
public class floatFollow
{
	public float value = 0;
	public float target = 0;
	bool _isChanged = false;
	public floatFollow() { }
	public floatFollow(float value) { this.value = value; }
	public void Reset() { value = target = 0; _isChanged = false; }
	public bool isChanged { get { bool b = _isChanged; _isChanged = false; return b; } }
	public float Update(float follow)
	{
		// With value 0, target 1 and step 0.3, successive calls give 0.3, 0.6, 0.9, then 1 after
		// clamping.
		if (value < target)
		{
			value += follow; _isChanged = true; if (value > target) { value = target; }
		}
		else if (value > target)
		{
			value -= follow; _isChanged = true; if (value < target) { value = target; }
		}
		return value;
	}
	public float Update(float target, float follow)
	{
		this.target = target;
		return Update(follow);
	}
}
