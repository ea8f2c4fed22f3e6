using UnityEngine;

public class RoadData : MonoBehaviour
{
    #region Class
    [System.Serializable]
    public class Data
    {
        /// <summary>
        /// One lane's point on its line; distance is the span from this point to the same lane's
        /// point on the next line.
        /// </summary>
        [System.Serializable]
        public class Driving
        {
            public float distance;
            public Vector3 point = Vector3Tool.zero;
            public Vector3 forwardDirection = Vector3Tool.zero;
            public Vector3 rightDirection = Vector3Tool.zero;
        }

        public float drivingGuideAngle;
        public DrivingGuide drivingGuide;
        public Vector3 lineLeft = Vector3Tool.zero;
        public Vector3 lineRight = Vector3Tool.zero;
        public Vector3 lineForwardDirection = Vector3Tool.zero;
        public Vector3 lineRightDirection = Vector3Tool.zero;
        public Driving[] drivings = new Driving[] { new Driving() };
    }

    public enum DrivingGuide
    {
        Forward,
        LeftLong,
        RightLong,
        LeftShort,
        RightShrot
    }
    #endregion

    #region Field
    public Data[] datas;
    public float width;
    public float halfWidth;

    public static readonly float CHECK_LINE_DISTANCE = 100f;

    /// <summary>
    /// Picks the lane in every Data.drivings, so each line needs more than drivingIndex entries.
    /// </summary>
    public int drivingIndex;
    public int drivingsLength = 1;
    /// <summary>
    /// Wrap target when stepping back; expected to be count - 1, since forward steps wrap at count.
    /// </summary>
    public int lastIndex;
    public int count;

    private int _i;
    private Data _data1;
    private Data _data2;
    private Data.Driving _driving1;
    private Data.Driving _driving2;

    private Vector3 _v1 = Vector3Tool.zero;
    private Vector3 _v2 = Vector3Tool.zero;
    private Vector3 _v3 = Vector3Tool.zero;
    #endregion

    #region Public Method
    public int GetLineIndex(float distance, int startLineIndex = 0)
    {
        do
        {
            _data1 = datas[startLineIndex];
            _driving1 = _data1.drivings[drivingIndex];

            if (distance <= _driving1.distance)
            {
                break;
            }

            distance -= _driving1.distance;

            if (++startLineIndex >= count)
            {
                startLineIndex = 0;
            }
        } while (true);

        return startLineIndex;
    }

    /// <summary>
    /// Same walk as GetLineIndex, but it returns the line's Data instead of its index.
    /// </summary>
    public Data GetData(float distance, int startLineIndex = 0)
    {
        do
        {
            _data1 = datas[startLineIndex];
            _driving1 = _data1.drivings[drivingIndex];

            if (distance <= _driving1.distance)
            {
                break;
            }

            distance -= _driving1.distance;

            if (++startLineIndex >= count)
            {
                startLineIndex = 0;
            }
        } while (true);

        return _data1;
    }

    /// <param name="distance">Unsigned distance</param>
    /// <param name="right">Distance to the right is positive.</param>
    public Vector3 GetDrivingPoint(float distance, float right, int startLineIndex = 0)
    {
        do
        {
            _data1 = datas[startLineIndex];
            _driving1 = _data1.drivings[drivingIndex];

            if (distance <= _driving1.distance)
            {
                break;
            }

            distance -= _driving1.distance;

            if (++startLineIndex >= count)
            {
                startLineIndex = 0;
            }
        } while (true);

        // The remainder now lies inside the found span, whose far end is the point on the next
        // line.
        if (++startLineIndex >= count)
        {
            startLineIndex = 0;
        }

        _data2 = datas[startLineIndex];
        _driving2 = _data2.drivings[drivingIndex];

        return Vector3Tool.Lerp(_driving1.point, _driving2.point, distance / _driving1.distance) + _driving2.rightDirection * right;
    }

    /// <param name="distanceFromLine">Unsigned distance</param>
    public void GetData(Vector3 position, ref int lineIndex, ref Vector3 lineForwardDirection, ref float distanceFromLine)
    {
        position.y = 0f;
        _i = lineIndex;
        _data1 = datas[_i];

        // Either branch ends on a line that passes the side test and whose successor fails it:
        // forward while passing and then one step back, or backward until a line passes. A full
        // lap back to the hint stops either walk.
        if (Vector3Tool.IsLeftZ(position, _data1.lineLeft, _data1.lineRight))
        {
            do
            {
                if (++_i >= count)
                {
                    _i = 0;
                }

                if (_i == lineIndex)
                {
                    break;
                }

                _data1 = datas[_i];
            } while (Vector3Tool.IsLeftZ(position, _data1.lineLeft, _data1.lineRight));

            if (--_i < 0)
            {
                _i = lastIndex;
            }
        }
        else
        {
            do
            {
                if (--_i < 0)
                {
                    _i = lastIndex;
                }

                if (_i == lineIndex)
                {
                    break;
                }

                _data1 = datas[_i];
            } while (!Vector3Tool.IsLeftZ(position, _data1.lineLeft, _data1.lineRight));
        }

        lineIndex = _i;
        _data1 = datas[lineIndex];
        lineForwardDirection = _data1.lineForwardDirection;

        // A segment from 100 units behind the position up to the position is crossed with the line
        // widened by 100 units at each end. The hit's distance to the position is how far ahead of
        // the line the position is; with no hit, 0 is reported.
        _v1 = position - _data1.lineForwardDirection * CHECK_LINE_DISTANCE;
        _v2 = _data1.lineRightDirection * CHECK_LINE_DISTANCE;
        _v3 = Vector3Tool.zero;

        if (Vector3Tool.IntersectionZ(
            _data1.lineLeft - _v2,
            _data1.lineRight + _v2,
            _v1,
            position,
            ref _v3))
        {
            distanceFromLine = Vector3Tool.Distance(_v3, position);
        }
        else
        {
            distanceFromLine = 0f;
        }
    }

    public void DrawGizmos()
    {
    }
    #endregion
}
