/*
 * Debug overlay that rewrites one label every frame with total and used memory, current and
 * average FPS, the averaged real time between Update calls, and the Unity and CTime frame deltas
 * in milliseconds.
 */
using UnityEngine;
using System;

public class UI_PerformanceMonitor : MonoBehaviour
{
    //	Object
    public UILabel UI_label;

    //	Component
    private float _realtimeSinceStartup;
    private floatAverage _updateTimeAverage = new floatAverage(20);

    //	Unity
    protected void Start()
    {
        // Seeding the timestamp here keeps the first interval from being measured from zero.
        _realtimeSinceStartup = Time.realtimeSinceStartup;
    }

    protected void Update()
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        _updateTimeAverage.Put(realtimeSinceStartup - _realtimeSinceStartup);
        _realtimeSinceStartup = realtimeSinceStartup;

        // Shifting right by 20 divides by 1,048,576, so 536,870,912 shows as 512.
        UI_label.text = StringBuilderTool.empty
                .Append("Total memory: ").Append((EnvironmentTool.totalMemory >> 20).ToString("N0")).Append("MB\n")
                .Append("Used memory: ").Append((EnvironmentTool.usedMemory >> 20).ToString("N0")).Append("MB\n")
                .Append("FPS: ").Append(FPS.instance.value).Append('/').Append(FPS.instance.averageValue).Append('\n')
                .Append("Update: ").Append((_updateTimeAverage.value * 1000).ToString("F2")).Append("ms").Append('\n')
                .Append("Time.deltaTime: ").Append((Time.deltaTime * 1000).ToString("F2")).Append("ms").Append('\n')
                .Append("CTime.deltaTime: ").Append((CTime.instance.deltaTime * 1000).ToString("F2")).Append("ms").ToString()
        ;
    }
}
