/// <summary>
/// A repeating interval timer; firstCall pre-fills the elapsed time so the first Update fires.
/// </summary>
[System.Serializable]
public class TimeCount
{
	public float elapsedTime = 0;
	public float checkTime = 0;
	public TimeCount() { }
	public TimeCount(float checkTime, bool firstCall = false) { this.checkTime = checkTime; if (firstCall) { elapsedTime = checkTime; } }
	public void Reset(bool firstCall = false) { elapsedTime = 0; if (firstCall) { elapsedTime = checkTime; } }
	public bool Update(float deltaTime)
	{
		elapsedTime += deltaTime;
		// Overshoot carries over: with checkTime 1, 0.9 plus 0.3 returns true and leaves 0.2.
		if (elapsedTime >= checkTime) { elapsedTime -= checkTime; return true; }
		return false;
	}
}
