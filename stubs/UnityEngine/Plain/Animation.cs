// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationClip and WrapMode (the engine is absent here): nothing moves; a clip plays for its length in game time, a looping one until stopped, and queued clips follow in turn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		/// <summary>Seconds; a placeholder clip of length 0 ends at once.</summary>
		public float length;
		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		readonly AnimationClip clip;
		readonly string stateName;
		float _time, _stamp;
		internal bool playing;
		/// <summary>Seconds by which a finished clip ran past its end (when the next queued clip starts).</summary>
		internal float overrun;

		internal AnimationState(string name, AnimationClip clip) { stateName = name; this.clip = clip; }

		public string name { get { return stateName; } }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed = 1f;

		public float time
		{
			get { Advance(); return _time; }
			set { Advance(); _time = value; }
		}

		bool Loops { get { return clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || clip.wrapMode == WrapMode.ClampForever); } }

		/// <summary>Starts from the state's current time (0 unless set), plus seconds the clip before it overran.</summary>
		internal void Start(float overrunSeconds)
		{
			_stamp = Time.time;
			_time += overrunSeconds * speed;
			playing = true;
			Advance();
		}

		internal void Stop() { playing = false; _time = 0f; }

		/// <summary>Brings the state up to the game clock; a clip that is not looping stops at its end (time back to 0).</summary>
		internal void Advance()
		{
			float now = Time.time;
			if (playing) _time += (now - _stamp) * speed;
			_stamp = now;
			if (!playing || Loops || speed == 0f) return;
			if (speed > 0f ? _time >= length : _time <= 0f)
			{
				overrun = speed > 0f ? (_time - length) / speed : _time / speed;
				Stop();
			}
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>The clips this component can play, by name (what a view in Resources/ lists).</summary>
		public AnimationClip[] clips = new AnimationClip[0];

		[NonSerialized] Dictionary<string, AnimationState> _states;
		[NonSerialized] AnimationState _current;
		[NonSerialized] readonly Queue<AnimationState> _queue = new Queue<AnimationState>();

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states == null)
				{
					_states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip clip in clips)
						if (clip != null && !_states.ContainsKey(clip.name)) _states[clip.name] = new AnimationState(clip.name, clip);
				}
				return _states;
			}
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; }
		}

		/// <summary>Moves on through finished clips into the queued ones, up to the game clock.</summary>
		void Refresh()
		{
			foreach (AnimationState s in States.Values) s.Advance();
			while (_queue.Count > 0 && (_current == null || !_current.playing))
			{
				float overrun = _current != null ? _current.overrun : 0f;
				_current = _queue.Dequeue();
				foreach (AnimationState s in States.Values) if (s != _current) s.Stop();
				_current.Start(overrun);
			}
		}

		/// <summary>Plays the named clip and stops the others; a clip already playing goes on without rewinding. False for an unknown name.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			Refresh();
			_queue.Clear();
			foreach (AnimationState s in States.Values) if (s != state) s.Stop();
			if (!state.playing) state.Start(0f);
			_current = state;
			return true;
		}

		/// <summary>Nothing is blended here, so a cross-fade is a plain Play.</summary>
		public void CrossFade(string animation) { Play(animation); }

		/// <summary>Plays the named clip once everything before it has finished.</summary>
		public AnimationState CrossFadeQueued(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return null; }
			Refresh();
			if (_queue.Count == 0 && (_current == null || !_current.playing)) { Play(animation); return state; }
			_queue.Enqueue(state);
			return state;
		}

		public void Stop()
		{
			_queue.Clear();
			foreach (AnimationState s in States.Values) s.Stop();
			_current = null;
		}

		public bool IsPlaying(string name)
		{
			Refresh();
			AnimationState state = this[name];
			return state != null && state.playing;
		}

		public bool isPlaying
		{
			get
			{
				Refresh();
				foreach (AnimationState s in States.Values) if (s.playing) return true;
				return false;
			}
		}
	}
}
