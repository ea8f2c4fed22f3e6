/// <summary>
/// Wraps accumulated time into a cycle of limitTime and returns the position within it.
/// </summary>
[System.Serializable]
public class TimeLoop
{
    public float elapsedTime = 0;
    public float limitTime = 0;
    public TimeLoop() { }
    public TimeLoop(float limitTime) { this.limitTime = limitTime; }
    public void Reset() { elapsedTime = 0; }
    public float Update(float deltaTime)
    {
        elapsedTime += deltaTime;
        // The test is strictly greater, so exactly limitTime is returned unwrapped.
        if (elapsedTime > limitTime) { elapsedTime -= limitTime; }
        return elapsedTime;
    }
}
