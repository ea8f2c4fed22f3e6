/// <summary>
/// A gate that passes at most once every count calls. On the count-th call it resets the counter
/// and succeeds when the next pre-rolled 0–1 value is at most percent.
/// </summary>
[System.Serializable]
public class RandomBoxCheck
{
	public int count = 0;
	int _count = 0;
	public float percent = 0;
	floatRandomBox _percentRandomBox;
	public RandomBoxCheck()
	{
		_percentRandomBox = new floatRandomBox(0f, 1f, 100);
	}
	public RandomBoxCheck(int count, float percent, int presetSize)
	{
		this.count = count;
		this.percent = percent;
		_percentRandomBox = new floatRandomBox(0f, 1f, presetSize);
	}
	public void Reset() { _count = 0; }
	public RandomBoxCheck UpdatePreset()
	{
		_percentRandomBox.UpdatePreset();
		return this;
	}
	public bool Check()
	{
		// With count 3, calls one and two return false.
		if ((++_count) < count) { return false; }
		_count = 0;
		return _percentRandomBox.random <= percent;
	}
}
