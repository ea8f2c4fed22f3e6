using System.Diagnostics;

public class EnvironmentTool
{
	/// <summary>
	/// The Process object is cached, but the memory properties read from it may show values from
	/// when it was fetched.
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
	public static long totalMemory { get { return currentProcess.VirtualMemorySize64; } }
	public static long usedMemory { get { return currentProcess.PrivateMemorySize64; } }
}
