/// <summary>
/// A moving average over at most limit recent values, summed from the buffer again on each Put.
/// </summary>
public class floatAverage
{
	public float value = 0;
	float[] _buffer;
	int _index = 0;
	float _value = 0;
	int _f = 0;
	int _limit = 5;
	public floatAverage() { _buffer = new float[_limit]; }
	public floatAverage(int limit) { _limit = limit; _buffer = new float[_limit]; }
	public void Reset() { value = _index = 0; }
	public float Put(float value)
	{
		if (_index < _limit)
		{
			_buffer[_index++] = value;
			_value = 0;
			_f = 0;
			while (_f < _index)
			{
				_value += _buffer[_f];
				_f++;
			}
		}
		else
		{
			// Once the buffer is full, entries shift left to drop the oldest. With limit 3,
			// holding 3, 6, 9 and adding 12 keeps 6, 9, 12 and returns 9.
			_value = 0;
			_f = 0;
			_index--;
			while (_f < _index)
			{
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
