/// <summary>
/// An integer moving average over at most limit recent values that shifts out the oldest once full.
/// </summary>
public class intAverage
{
	public int value = 0;
	int[] _buffer;
	int _index = 0;
	int _value = 0;
	int _f = 0;
	int _limit = 5;
	public intAverage() { _buffer = new int[_limit]; }
	public intAverage(int limit) { _limit = limit; _buffer = new int[_limit]; }
	public void Reset() { value = _index = 0; }
	public int Put(int value)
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
		// Integer division truncates toward zero, so 1 and 2 average to 1 and -1 and -2 average to
		// -1.
		return this.value = _value / _index;
	}
}
