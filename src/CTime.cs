/*
 * Singleton game clock: deltaTime is Unity's delta times timeScale, capped at
 * maximumAllowedTimestep, and realtimeSinceStartup adds it up each frame and resets on level load.
 */
using UnityEngine;

public class CTime : SingletonMonoBehaviour<CTime>
{
	public static CTime instance = NewInstance(true);
	public float realtimeSinceStartup = 0;
	public float frameRateLimit
	{
		// Reciprocal of the cap: the default 0.017 gives about 58.8, and setting 60 gives about
		// 0.0167.
		get { return 1f / maximumAllowedTimestep; }
		set { maximumAllowedTimestep = 1f / value; }
	}

	public float maximumAllowedTimestep = 0.017f;
	public float timeScale = 1.0f;
	private float _deltaTime;
	public float deltaTime
	{
		get
		{
			_deltaTime = Time.deltaTime * timeScale;
			if (_deltaTime > maximumAllowedTimestep) _deltaTime = maximumAllowedTimestep;
			return _deltaTime;
		}
		set
		{
			_deltaTime = value;
		}
	}
	public float fixedDeltaTime { get { return Time.fixedDeltaTime * timeScale; } }

	protected void OnLevelWasLoaded(int level)
	{
		realtimeSinceStartup = 0;
	}

	protected void Update()
	{
		realtimeSinceStartup += deltaTime;
	}
}
