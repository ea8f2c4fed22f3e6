// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (the engine is absent here): nothing is heard; a source keeps its clip, volume and pitch, and plays for the clip's length in game time.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; a placeholder clip of length 0 ends at once.</summary>
		public float length;
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		[NonSerialized] bool _playing;
		[NonSerialized] float _startTime;

		public void Play()
		{
			_playing = clip != null;
			_startTime = Time.time;
		}

		public void Stop() { _playing = false; }

		/// <summary>True from Play until the clip's length has run (pitch speeds it up), or for ever when looping.</summary>
		public bool isPlaying
		{
			get
			{
				if (!_playing) return false;
				if (clip == null) return _playing = false;
				if (loop) return true;
				if ((Time.time - _startTime) * Math.Abs(pitch) >= clip.length) _playing = false;
				return _playing;
			}
		}
	}
}
