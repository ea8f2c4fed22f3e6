// Stand-in for Unity's coroutine types (the engine is absent here): what a coroutine may yield, and the handle StartCoroutine returns.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		/// <summary>True while a coroutine that yielded this must still wait (WWW waits until it is done).</summary>
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool atEndOfFrame;
		internal YieldInstruction waitingOn;

		internal override bool keepWaiting { get { return !done; } }
	}
}
