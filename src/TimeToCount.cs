/*
 * Counts how many whole checkTicks periods passed since the last Update, measured in unit-sized
 * steps of the system clock. countTicks carries the units left until the next period.
 */
using System;

public class TimeToCount
{
	public long ticks = 0;
	public long countTicks = 0;
	public long checkTicks = 0;
	public long unit = TimeSpan.TicksPerSecond;
	public TimeToCount() { Initialize(0); }
    public TimeToCount(long checkTicks) { Initialize(checkTicks); }
	public DateTime time { get { return new DateTime(countTicks * unit); } }
	public void Initialize(long checkTicks)
	{
		ticks = DateTime.Now.Ticks / unit;
		this.checkTicks = checkTicks;
		countTicks = checkTicks;
	}
	public void Reset()
	{
		ticks = DateTime.Now.Ticks / unit;
		countTicks = checkTicks;
	}
	public long Update()
	{
		long currentTicks = DateTime.Now.Ticks / unit;
		long deltaTicks = currentTicks - ticks;
		// With checkTicks 5 and countTicks 5, 7 units give count 1 and countTicks 3. Four more
		// units give countTicks -1, which wraps to 4 with count 1.
		long overTicks = deltaTicks % checkTicks;
		long count = deltaTicks / checkTicks;
		ticks = currentTicks;
		countTicks -= overTicks;
		if (countTicks <= 0) { countTicks += checkTicks; count++; }
		else if (countTicks > checkTicks) { countTicks -= checkTicks; count--; }
		return count;
	}
}
