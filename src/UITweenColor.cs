/*
 * Once play turns on, waits startDelay seconds, then moves now from from toward to each frame
 * through a TimeLoop and curve. Only now changes here.
 */
using UnityEngine;

public class UITweenColor : MonoBehaviour
{
	public Color from = ColorTool.white;
	[System.NonSerialized] public Color now = ColorTool.white;
	public Color to = ColorTool.white;
	public AnimationCurve curve;
	public float startDelay;
	public float duration;
	public float curveTime = 1f;

	public bool autoPlay;

	private bool _play;
	private bool _beginUpdate;
	private bool _update;

	private TimeLoop _timeLoop;

	public bool play
	{
		get { return this._play; }
		set
		{
			if (this._play != value)
			{
				this._play = value;
				// _beginUpdate makes the delay happen once; turning play off and back on resumes
				// without waiting again.
				if (this._play && !this._beginUpdate)
				{
					this._beginUpdate = true;
					this.Invoke("BeginUpdate", this.startDelay);
				}
			}
		}
	}

	protected void Start()
	{
		this._timeLoop = new TimeLoop(this.curveTime);
		if (this.autoPlay)
			this.play = true;
	}

	private void BeginUpdate()
	{
		this._update = true;
	}

	protected void Update()
	{
		if (!this._play || !this._update)
			return;
		
		// Dividing by duration means duration seconds of frame time add 1 to the TimeLoop input;
		// curve then maps its result to the Lerp factor.
		this.now = ColorTool.Lerp(this.from, this.to, this.curve.Evaluate(this._timeLoop.Update(CTime.instance.deltaTime / this.duration)));
	}
}
