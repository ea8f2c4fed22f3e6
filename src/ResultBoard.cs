/*
 * Tracks lap timing for one motorbike. Start stamps the beginning of the lap in real time,
 * CalculateNowLapTime reports the running lap's elapsed time, and CheckFinish, fed with raycast
 * hits, counts crossings and records completed laps. LapTime and LapDiffTime keep a float time
 * together with a preformatted string, both built through a shared static TimeSpan and
 * StringBuilderTool. Reset returns every counter and record to its starting state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ResultBoard
{
    static TimeSpan _timeSpan = TimeSpan.Zero;

    [Serializable]
    public class LapTime
    {
        float _time;
        public float time
        {
            get { return _time; }
            // Every assignment reformats sTime and marks the time as recorded; Reset clears the
            // mark, while Copy always sets it.
            set {
                _time = value;
                sTime = ToString(_time);
                record = true;
            }
        }
        public bool record;
        public string sTime = "00:00.000";

        public LapTime() {}
        public LapTime(float time) { this.time = time; }
        public void Reset() { _time = 0; sTime = "00:00.000"; record = false; }
        public LapTime Copy(LapTime lapTime) { _time = lapTime._time; sTime = lapTime.sTime; record = true; return this; }

        /// <summary>
        /// Hours appear only when non-zero; 75.5 seconds gives "01:15.500" and 3725.25 gives
        /// "01:02:05.250".
        /// </summary>
        public static string ToString(float time)
        {
            _timeSpan = TimeSpan.FromSeconds(time);
            StringBuilderTool.Empty();
            if (_timeSpan.Hours > 0) StringBuilderTool.sb.Append(_timeSpan.Hours.ToString("00")).Append(":");
            StringBuilderTool.sb
                .Append(_timeSpan.Minutes.ToString("00")).Append(":")
                .Append(_timeSpan.Seconds.ToString("00")).Append(".")
                .Append(_timeSpan.Milliseconds.ToString("000"))
                ;
            return StringBuilderTool.sb.ToString();
        }

        /// <summary>
        /// Same layout, but with hundredths from integer division of the milliseconds; 75.5 gives
        /// "01:15.50".
        /// </summary>
        public static string ToHHMMSSmmString(float time)
        {
            _timeSpan = TimeSpan.FromSeconds(time);
            StringBuilderTool.Empty();
            if (_timeSpan.Hours > 0) StringBuilderTool.sb.Append(_timeSpan.Hours.ToString("00")).Append(":");
            StringBuilderTool.sb
                .Append(_timeSpan.Minutes.ToString("00")).Append(":")
                .Append(_timeSpan.Seconds.ToString("00")).Append(".")
                .Append((_timeSpan.Milliseconds / 10).ToString("00"))
            ;
            return StringBuilderTool.sb.ToString();
        }
    }
    [Serializable]
    public class LapDiffTime
    {
        float _time;
        public float time
        {
            get { return _time; }
            set {
                _time = value;
                StringBuilderTool.Empty();
                // The sign is written first, then the absolute value, and minutes are dropped when
                // zero: -1.25 gives "-01.250", 65.5 gives "+01:05.500" and 0 gives "+00.000".
                if (_time >= 0) {
                    _timeSpan = TimeSpan.FromSeconds(_time);
                    StringBuilderTool.sb.Append('+');
                }
                else {
                    _timeSpan = TimeSpan.FromSeconds(-_time);
                    StringBuilderTool.sb.Append('-');
                }
                if (_timeSpan.Hours > 0) StringBuilderTool.sb.Append(_timeSpan.Hours.ToString("00")).Append(":");
                if (_timeSpan.Minutes > 0) StringBuilderTool.sb.Append(_timeSpan.Minutes.ToString("00")).Append(":");
                StringBuilderTool.sb
                    .Append(_timeSpan.Seconds.ToString("00")).Append(".")
                    .Append(_timeSpan.Milliseconds.ToString("000"))
                    ;
                sTime = StringBuilderTool.sb.ToString();
                record = true;
            }
        }
        public bool record;
        public string sTime = "00.000";

        public LapDiffTime() { }
        public LapDiffTime(float time) { this.time = time; }
        public void Reset() { _time = 0; sTime = "00.000"; record = false; }
        public LapDiffTime Copy(LapDiffTime lapTime) { _time = lapTime._time; sTime = lapTime.sTime; record = true; return this; }

        public override string ToString()
        {
            return _time.ToString() + "\n" + sTime;
        }
    }

    public MotorbikeController motorbike;

    /// <summary>
    /// wrongLap starts at 1, so the first zero-course crossing after Reset only brings it to 0 and
    /// records no lap.
    /// </summary>
    public int lap = 1;
    public int wrongLap = 1;
    public LapTime beginLapTime = new LapTime();
    public LapTime nowLapTime = new LapTime();
    public LapDiffTime nowToBestLapDiffTime = new LapDiffTime();
    public LapTime totalLapTime = new LapTime();
    public LapTime bestLapTime = new LapTime();
    public LapTime lastLapTime = new LapTime();
    public List<LapTime> lapTimes = new List<LapTime>();
    public bool start;
    public Action<MotorbikeController, bool, bool> onFinish;
    public static readonly float RETRY_CHECK_TIME = 10;
    float _checkBeginTime;
    /// <summary>
    /// An x of 10 is longer than any sum of two unit vectors, so the first check after construction
    /// or Reset never matches it; Reset restores only x, which is enough.
    /// </summary>
    Vector3 _checkCourse = new Vector3(10, 0, 0);

    public void Reset()
    {
        start = false;
        lap = 1;
        wrongLap = 1;
        beginLapTime.Reset();
        nowLapTime.Reset();
        nowToBestLapDiffTime.Reset();
        totalLapTime.Reset();
        bestLapTime.Reset();
        lastLapTime.Reset();
        lapTimes.Clear();
        _checkBeginTime = 0;
        _checkCourse.x = 10;
    }
    
    public void Start()
    {
        start = true;
        beginLapTime.time = CTime.instance.realtimeSinceStartup;
    }
    
    public LapTime CalculateNowLapTime()
    {
        // Before Start it does nothing and returns the last stored lap time unchanged.
        if (start) nowLapTime.time = CTime.instance.realtimeSinceStartup - beginLapTime.time;
        return nowLapTime;
    }

    public LapTime CalculateNowLapTime(float realtimeSinceStartup)
    {
        if (start) nowLapTime.time = realtimeSinceStartup - beginLapTime.time;
        return nowLapTime;
    }
    
    public void CheckFinish(RaycastHit raycastHit, float checkDistance, float checkDeltaTime)
    {
        float now = CTime.instance.realtimeSinceStartup;
        // Forward plus the hit normal is the zero vector only when the normal points exactly
        // against the hit object's forward; that case takes the lap-counting branch, and any other
        // counts as a wrong-way crossing.
        Vector3 course = raycastHit.transform.forward + raycastHit.normal;
        // The same course again within RETRY_CHECK_TIME of the last accepted check is ignored, so
        // one crossing reported over several frames counts once.
        if (course == _checkCourse && now - _checkBeginTime <= RETRY_CHECK_TIME) return;
        _checkBeginTime = now;
        _checkCourse = course;
        if (course == Vector3Tool.zero)
        {
            // Each earlier wrong-way crossing must be cancelled by a zero-course one before a lap
            // is recorded.
            if (wrongLap > 0) wrongLap--;
            else
            {
                // Moves the finish time back by (1 - distance / checkDistance) of checkDeltaTime:
                // a distance of 2 with checkDistance 8 and checkDeltaTime 0.04 subtracts 0.75 *
                // 0.04 = 0.03 seconds.
                now -= (1 - raycastHit.distance / checkDistance) * checkDeltaTime;

                nowLapTime.time = now - beginLapTime.time;
                totalLapTime.time += nowLapTime.time;

                bool haveOldRecord = bestLapTime.record;
                bool nowRecord = false;
                if (haveOldRecord == false) bestLapTime.Copy(nowLapTime);
                else
                {
                    // A positive difference means slower than the best; the best is replaced only
                    // on a strictly faster lap.
                    nowToBestLapDiffTime.time = nowLapTime.time - bestLapTime.time;
                    if (bestLapTime.time > nowLapTime.time)
                    {
                        nowRecord = true;
                        bestLapTime.Copy(nowLapTime);
                    }
                }
                lapTimes.Add(new LapTime().Copy(nowLapTime));
                
                // Called before the next lap begins, so the handler still sees the finished lap's
                // number and the previous lastLapTime.
                if (onFinish != null) onFinish(motorbike, nowRecord, haveOldRecord);

                beginLapTime.time = now;
                lastLapTime.Copy(nowLapTime);

                lap++;
            }
        }
        else
        {
            wrongLap++;
        }
    }
}
