/*
 * Pooled player for one AudioController item. InitializePlay parents the object, picks a clip,
 * sets pitch and volume, and starts playback. Each frame, Update runs any fade and pushes the
 * combined volume to the AudioSource. When the source stops, Update either loops by picking
 * another clip or calls Stop, which returns the object to the controller's pool.
 */
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	static readonly Vector3 VECTOR3_ZERO = Vector3.zero;
	/// <summary>
	/// Shared by every AudioObject and set in InitializePlay, so totalVolume and Stop need a prior
	/// InitializePlay.
	/// </summary>
	static AudioController _controller = null;
	[HideInInspector]
	public new AudioSource audio;
	[HideInInspector]
	public new GameObject gameObject;
	[HideInInspector]
	public new Transform transform;

	AudioController.Item _item;
	int _clipIndex = -1;
	bool _play;

	bool _userLoop;
	float _userVolume;
	float _realUserVolume;
	/// <summary>
	/// Maps the user value linearly into the item's range: minVolume 0.2, diffVolume 0.6 and volume
	/// 0.5 give 0.5.
	/// </summary>
	public float volume
	{
		get { return _userVolume; }
		set
		{
			_userVolume = value;
			_realUserVolume = _item.diffVolume * _userVolume + _item.minVolume;
		}
	}

	float _fadeVolume;
	float _audioVolume;
	/// <summary>
	/// Product of user, category, global and fade volumes; recomputed every frame so category or
	/// global changes apply to playing sounds. An item with no matching category counts it as 1.
	/// </summary>
	float totalVolume { get { return _realUserVolume * (_item.category != null ? _item.category.volume : 1f) * _controller.allVolume * _fadeVolume; } }
	float audioVolume
	{
		get { return _audioVolume; }
		set
		{
			if (_audioVolume != value)
			{
				_audioVolume = value;
				audio.volume = _audioVolume;
			}
		}
	}

	float _userPitch = 1.0f;
	public float pitch
	{
		get { return _userPitch; }
		set
		{
			if (_userPitch != value)
			{
				_userPitch = value;
				audio.pitch = _item.diffPitch * _userPitch + _item.minPitch;
			}
		}
	}

	bool _fadeInVolume;
	bool _fadeOutVolume;
	float _fadeInTime = 1.0f;
	float _fadeOutTime = 1.0f;
	public bool isPlaying { get { return _play; } }

	protected void Update()
	{
		if (!_play) return;

		if (_fadeOutVolume)
		{
			// With _fadeOutTime 2 and a 0.016 s step, the fade drops 0.008 per frame; once it goes
			// below zero the sound stops.
			_fadeVolume -= CTime.instance.deltaTime / _fadeOutTime;
			if (_fadeVolume < 0)
			{
				_fadeOutVolume = false;
				_fadeVolume = 0;
				Stop();
			}
		}
		else if (_fadeInVolume)
		{
			_fadeVolume += CTime.instance.deltaTime / _fadeInTime;
			if (_fadeVolume > 1)
			{
				_fadeInVolume = false;
				_fadeVolume = 1;
			}
		}
		audioVolume = totalVolume;

		// The controller's pause flag skips end detection, so a paused source is not treated as
		// finished.
		if (AudioController.instance.applicationPause || audio.isPlaying) return;
		if (!_userLoop) Stop();
		else
		{
			PickClip();
			audio.Play();
		}
	}

	public void InitializePlay(AudioController.Item item, Transform parent, float volume, float pitch, bool fadeIn, float fadeInTime)
	{
		this.transform.parent = parent;
		this.transform.localPosition = VECTOR3_ZERO;
		this.transform.localEulerAngles = VECTOR3_ZERO;

		_controller = AudioController.instance;

		_item = item;

		// A single-clip loop uses the source's own loop flag; several clips loop by hand in
		// Update, so each pass can pick a new clip.
		if (!_item.loop) { _userLoop = false; this.audio.loop = false; }
		else if (_item.clips.Length <= 1) { _userLoop = false; this.audio.loop = true; }
		else { _userLoop = true; this.audio.loop = false; }

		_clipIndex = -1;
		PickClip();

		// -1 differs from any normal pitch, so the setter's change check passes and the source
		// pitch is written; setting _audioVolume to -1 below does the same for volume.
		_userPitch = -1.0f;
		this.pitch = pitch;

		if (!fadeIn) { _fadeInVolume = false; _fadeVolume = 1.0f; }
		else { _fadeInVolume = true; _fadeVolume = 0.0f; _fadeInTime = fadeInTime; }
		_fadeOutVolume = false;

		this.volume = volume;
		_audioVolume = -1.0f;
		audioVolume = totalVolume;

		audio.Play();

		_play = true;
	}

	void PickClip()
	{
		switch (_item.pickClipMode)
		{
			case AudioController.Item.PickClipMode.Sequence:
				// _clipIndex starts at -1, so the first Sequence pick is clip 0, and it wraps
				// after the last clip; Random may pick the same clip again.
				if (++_clipIndex >= _item.clips.Length) _clipIndex = 0;
				break;
			case AudioController.Item.PickClipMode.Random:
				_clipIndex = Random.Range(0, _item.clips.Length);
				break;
		}
		audio.clip = _item.clips[_clipIndex];
	}

	public void StopFadeOut(float fadeOutTime)
	{
		_fadeOutVolume = true;
		_fadeOutTime = fadeOutTime;
	}

	public void Stop()
	{
		// The guard keeps a stopped object from being inserted into the pool twice.
		if (!_play) return;
		audio.Stop();
		_play = false;
		_controller.InsertPool(this);
	}
}
