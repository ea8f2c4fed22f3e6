/*
 * Flickers a backfire renderer. Setting active to true shows it, and the Process coroutine then
 * rescales it randomly a random number of times, bounded by SHOW_MIN_COUNT and SHOW_MAX_COUNT, at
 * short random intervals, then hides it by setting active back to false.
 */
using UnityEngine;
using System.Collections;

public class BackfireController : MonoBehaviour
{
	public static readonly int SHOW_MIN_COUNT = 3;
	public static readonly int SHOW_MAX_COUNT = 6;
	public static readonly float SHOW_MIN_DELAY = 0.01f;
	public static readonly float SHOW_MAX_DELAY = 0.015f;

	public bool active
	{
		get
		{
			return _active;
		}
		set
		{
			if (_active != value)
			{
				// Assigning both together keeps the renderer's visibility equal to _active.
				_renderer.enabled = _active = value;
			}
		}
	}

	public Vector3 randomMinScale = new Vector3(0.5f, 0.5f, 0.5f);
	public Vector3 randomMaxScale = new Vector3(1f, 1f, 2.5f);

	private Renderer _renderer;
	private Transform _transform;
	private bool _active = true;
	
	protected void Awake ()
	{
		_renderer = renderer;
		// Starts hidden until something sets active.
		_renderer.enabled = _active = false;

		_transform = transform;
	}

	protected void Start ()
	{
		StopAllCoroutines();
		StartCoroutine(Process());
	}

	IEnumerator Process ()
	{
		intRandomBox ShowCountRandomBox = new intRandomBox(SHOW_MIN_COUNT, SHOW_MAX_COUNT);
		Vector3RandomBox ScaleRandomBox = new Vector3RandomBox(randomMinScale, randomMaxScale);
		floatRandomBox DelayRandomBox = new floatRandomBox(SHOW_MIN_DELAY, SHOW_MAX_DELAY);
		
		while (true)
		{
			if (_active)
			{
				int Count = ShowCountRandomBox.random;
				for (int f = 0; f < Count; f++)
				{
					_transform.localScale = ScaleRandomBox.random;
					yield return new WaitForSeconds(DelayRandomBox.random);
				}
				active = false;
			}
			// Yielding one frame per pass keeps the idle loop from stalling the frame.
			yield return null;
		}
	}
}
