/// <summary>
/// The same counting gate, but the count-th call rolls fresh through RandomTool.Percent; with count
/// 0 or 1 every call rolls.
/// </summary>
[System.Serializable]
public class RandomCheck
{
	public int count = 0;
	int _count = 0;
	public float percent = 0;
	public RandomCheck() { }
	public RandomCheck(int count, float percent)
	{
		this.count = count;
		this.percent = percent;
	}
	public void Reset() { _count = 0; }
	public bool Check()
	{
		if ((++_count) < count) { return false; }
		_count = 0;
		return RandomTool.Percent(percent);
	}
}
