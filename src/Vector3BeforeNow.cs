/*
 * Assigning now moves the previous now into before. isChanged latches true on any assignment that
 * differs and clears when read, so only the first read after a change returns true.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3BeforeNow {
	public Vector3 before = Vector3Tool.zero;
	bool _isChanged = false;
	
	Vector3 _now = Vector3Tool.zero;
	public Vector3 now {
		get {
			return _now;
		}
		set {
			before = _now;
			_now = value;
			if (!_isChanged) {
				_isChanged = before != _now;
			}
		}
	}

	public void Reset () {
		before = Vector3Tool.zero;
		_now = Vector3Tool.zero;
		_isChanged = false;
	}
	public bool isChanged {
		get {
			bool b = _isChanged;
			_isChanged = false;
			return b;
		}
	}
}
