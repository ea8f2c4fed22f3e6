/// <summary>
/// An integer pair of previous and current values; isChanged latches on any assignment that differs
/// and clears when read.
/// </summary>
[System.Serializable]
public class intBeforeNow
{
	public int before = 0;
	int _now = 0;
	bool _isChanged = false;
	public intBeforeNow() { }
	public int now { get { return _now; } set { before = _now; _now = value; if (!_isChanged) { _isChanged = (before != _now); } } }
	public void Reset() { before = _now = 0; _isChanged = false; }
	public bool isChanged { get { bool b = _isChanged; _isChanged = false; return b; } }
}
