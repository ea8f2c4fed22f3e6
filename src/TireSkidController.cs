/*
 * Draws a tire mark as a strip of quads in a 20-quad block reserved in the shared TireSkidManager
 * buffer. Each AddSkid builds a cross-section at the source and stretches the newest quad's far
 * edge to it, and once the source has moved space units it also opens a new quad there. Quads
 * cycle through the block, overwriting the oldest, and Unactive makes the next call begin a
 * separate strip.
 */
using UnityEngine;

public class TireSkidController : MonoBehaviour
{
    #region Field
    /// <summary>
    /// Half the mark's width, since each edge sits width from the centre: 0.04 gives a 0.08-wide
    /// mark.
    /// </summary>
    public float width = 0.04f;
    public float space = 0.5f;
    public float autoDestroyTime = 2f;
    public float checkAutoDestroyPeriod = 0.1f;
    public Transform source;
    public float rightOffset;

    private TireSkidManager _tireSkidManager;

    private int _polyIndex;
    private int _baseVerticeIndex;
    private int _verticeIndex;
    private bool _first = true;

    private Vector3 _beforePosition = Vector3Tool.zero;
    private Vector3 _right_y_zero = Vector3Tool.zero;
    private Vector3 _centerPosition = Vector3Tool.zero;
    private Vector3 _leftPosition = Vector3Tool.zero;
    private Vector3 _rightPosition = Vector3Tool.zero;
    #endregion

    #region Unity Method
    protected void Awake()
    {
        _tireSkidManager = TireSkidManager.instance;
        _first = true;
        // The block start is counted in quads of four vertices, so a start of 20 gives vertex 80.
        _baseVerticeIndex = _tireSkidManager.NewPolyIndex * 4;
        _verticeIndex = _baseVerticeIndex;
    }
    #endregion

    public void AddSkid()
    {
        _right_y_zero = source.right;
        _right_y_zero.y = 0;
        _right_y_zero = Vector3Tool.normalize(_right_y_zero);

        _centerPosition = source.position + _right_y_zero * rightOffset;
        _centerPosition.y += GameEnvironment.instance.shadowHeight;

        _leftPosition = _centerPosition + -_right_y_zero * width;
        _rightPosition = _centerPosition + _right_y_zero * width;

        if (!_first)
        {
            // Right after wrapping, _polyIndex is 0 and the two slots before _verticeIndex belong
            // to the previous block, so nothing is written.
            if (_polyIndex > 0)
            {
                _tireSkidManager.vertices[_verticeIndex - 1] = _rightPosition;
                _tireSkidManager.vertices[_verticeIndex - 2] = _leftPosition;
            }
        }

        if (_first || Vector3Tool.Distance(_beforePosition, _centerPosition) >= space)
        {
            _first = false;
            _beforePosition = _centerPosition;

            // The new quad starts with both edges on one cross-section and gains area as later
            // calls stretch it.
            _tireSkidManager.vertices[_verticeIndex++] = _leftPosition;
            _tireSkidManager.vertices[_verticeIndex++] = _rightPosition;
            _tireSkidManager.vertices[_verticeIndex++] = _leftPosition;
            _tireSkidManager.vertices[_verticeIndex++] = _rightPosition;

            if (++_polyIndex >= TireSkidManager.POLY_BLOCK_COUNT)
            {
                _polyIndex = 0;
                _verticeIndex = _baseVerticeIndex;
            }
        }

        _tireSkidManager.Refresh();
    }

    public void Unactive()
    {
        _first = true;
    }
}
