/*
 * Lets any thread queue actions on a singleton behaviour whose Update runs them on Unity's main
 * thread in queue order. The delayed and coroutine forms queue the StartCoroutine call itself.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class RunOnGameThread : SingletonMonoBehaviour<RunOnGameThread>
{
	public List<System.Action> queue = new List<System.Action>();
	List<System.Action> _queue = new List<System.Action>();
	bool _queueEmtpy = true;
	public static RunOnGameThread instance = NewInstance(true);
	public void Run(System.Action action)
	{
		lock (queue) { queue.Add(action); _queueEmtpy = false; }
	}
	public void Run(System.Action action, float delay)
	{
		Run(() =>
		{
			StartCoroutine(DelayCallProcess(action, delay));
		});
	}
	public void Run(IEnumerator action)
	{
		Run(() =>
		{
			StartCoroutine(action);
		});
	}
	int _f;
	int _count;
	public void Update()
	{
		// The flag lets frames with nothing queued skip taking the lock.
		if (_queueEmtpy) { return; }
		lock (queue)
		{
			// The actions move to a private list under the lock, so they run outside it while Run
			// keeps accepting new ones.
			_queue.AddRange(queue);
			queue.Clear();
			_queueEmtpy = true;
		}
		_f = 0;
		_count = _queue.Count;
		try
		{
			while (_f < _count)
			{
				_queue[_f].Invoke();
				_f++;
			}
		}
		finally
		{
			// Because clearing happens in finally, an action that throws drops the rest of its
			// batch.
			_queue.Clear();
		}
	}
	IEnumerator DelayCallProcess(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
