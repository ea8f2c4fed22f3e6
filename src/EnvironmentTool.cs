using System.Diagnostics;

public class EnvironmentTool
{
	/// <summary>
	/// The Process object is cached, and it is refreshed before the memory properties are read from it.
	/// </summary>
	static Process _currentProcess = null;
	public static Process currentProcess
	{
		get
		{
			// Fetched once and then reused on every later read.
			if (_currentProcess == null) { _currentProcess = Process.GetCurrentProcess(); }
			return _currentProcess;
		}
	}
	public static long totalMemory { get { currentProcess.Refresh(); return currentProcess.VirtualMemorySize64; } }
	public static long usedMemory { get { currentProcess.Refresh(); return currentProcess.PrivateMemorySize64; } }
}
