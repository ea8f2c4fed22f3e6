/*
 * Keeps a moving average of the latest vectors, up to the limit (five by default); Put stores a
 * sample, sums the buffer again and stores the mean in value. With limit 3, x values 3, 6, 9 give
 * 6; then 12 drops the 3 and gives 9.
 */
using UnityEngine;

public class Vector3Average {
	public Vector3 value = Vector3Tool.zero;
	private int _limit = 5;
	Vector3[] _buffer;
	private int _index = 0;
	private Vector3 _value = Vector3Tool.zero;
	private int _f = 0;

	public Vector3Average () {
		_buffer = new Vector3[_limit];
	}
	
	public Vector3Average (int limit) {
		_limit = limit;
		_buffer = new Vector3[_limit];
	}
	
	/// <summary>
	/// Leaves the buffer as it is; the next Put overwrites it from slot 0.
	/// </summary>
	public void Reset () {
		value = Vector3Tool.zero;
		_index = 0;
	}
	
	public Vector3 Put (Vector3 value) {
		if (_index < _limit) {
			_buffer[_index++] = value;
			
			_value = Vector3Tool.zero;

			_f = 0; while (_f < _index) {
				_value += _buffer[_f];
				_f++;
			}
		} else {
			_value = Vector3Tool.zero;

			_f = 0;
			_index--; while (_f < _index) {
			    _buffer[_f] = _buffer[_f + 1];
				_value += _buffer[_f];
				_f++;
			}
			
			_buffer[_index++] = value;
			_value += value;
		}
		return this.value = _value / _index;
	}
}
