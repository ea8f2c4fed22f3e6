/*
 * Shows a sprite overlay and animates its alpha between 0 and 1 with coroutines. Show sets the
 * starting color and alpha. The value property changes only alpha, while color changes only RGB.
 * Fade_01 and Fade_10 step alpha each frame by CTime.instance.deltaTime / time and report progress
 * to an optional callback. At the end they hold for completeTime, then call the callback once more
 * with true. Fade_010 and Fade_101 chain the two fades, and the second starts only after the first
 * has fully ended.
 */
using UnityEngine;
using System.Collections;
using S = System;

public class UI_Curtain : UI
{
    public UISprite UI_curtain;
    /// <summary>
    /// Scratch values for the value and color setters. Each setter overwrites them before use, so
    /// they carry nothing between calls.
    /// </summary>
    float _a;
    Color _color = ColorTool.black;
    /// <summary>
    /// Alpha lives in the sprite itself. The setter copies the current color and replaces only
    /// alpha, so the RGB is kept.
    /// </summary>
    public float value
    {
        get
        {
            return UI_curtain.color.a;
        }
        set
        {
            _color = UI_curtain.color;
            _color.a = value;
            UI_curtain.color = _color;
        }
    }
    /// <summary>
    /// Setting color keeps the current alpha. For example, if alpha is 0.4 and opaque red is
    /// assigned, the sprite becomes red with alpha 0.4.
    /// </summary>
    public Color color
    {
        get
        {
            return UI_curtain.color;
        }
        set
        {
            _a = UI_curtain.color.a;
            _color = value;
            _color.a = _a;
            UI_curtain.color = _color;
        }
    }
    /// <summary>
    /// beginValue overrides beginColor's alpha. beginColor is a struct copy, so the caller's Color
    /// is not changed.
    /// </summary>
    public static UI_Curtain Show(Component parent, float beginValue, Color beginColor)
    {
        UI_Curtain show = UI.Show<UI_Curtain>(parent);

        beginColor.a = beginValue;
        show.UI_curtain.color = beginColor;

        return show;
    }
    /// <summary>
    /// Show_0 starts fully transparent black and Show_1 fully opaque black. Both are meant as
    /// starting points for Fade_01 and Fade_10.
    /// </summary>
    public static UI_Curtain Show_0(Component parent = null)
    {
        return Show(parent, 0.0f, ColorTool.black);
    }
    public static UI_Curtain Show_1(Component parent = null)
    {
        return Show(parent, 1.0f, ColorTool.black);
    }

    public void Fade_01(float time, float completeTime = 0.0f, S.Action<UI_Curtain, float, bool> onProcess = null)
    {
        StartCoroutine(Fade_01_Process(time, completeTime, onProcess));
    }
    public void Fade_10(float time, float completeTime = 0.0f, S.Action<UI_Curtain, float, bool> onProcess = null)
    {
        StartCoroutine(Fade_10_Process(time, completeTime, onProcess));
    }
    public void Fade_010(float visibleTime, float visibleCompleteTime, S.Action<UI_Curtain, float, bool> onVisible, float removeTime, float removeCompleteTime, S.Action<UI_Curtain, float, bool> onRemove)
    {
        StartCoroutine(Fade_010_Process(visibleTime, visibleCompleteTime, onVisible, removeTime, removeCompleteTime, onRemove));
    }
    public void Fade_101(float removeTime, float removeCompleteTime, S.Action<UI_Curtain, float, bool> onRemove, float visibleTime, float visibleCompleteTime, S.Action<UI_Curtain, float, bool> onVisible)
    {
        StartCoroutine(Fade_101_Process(removeTime, removeCompleteTime, onRemove, visibleTime, visibleCompleteTime, onVisible));
    }
    /// <summary>
    /// The callback gets progress from 0 to 1 and a flag that is true only on the last call, after
    /// the completeTime hold. For example, time 0.5 with deltaTime 0.016 adds 0.032 per frame and
    /// reaches 1 after about 32 frames. A time of 0 makes the step infinite, so the fade finishes
    /// on its first frame.
    /// </summary>
    public IEnumerator Fade_01_Process(float time, float completeTime = 0.0f, S.Action<UI_Curtain, float, bool> onProcess = null)
    {
        value = 0.0f;
        if (onProcess != null)
        {
            onProcess(this, value, false);
        }
        while (true)
        {
            // value is read back from the sprite's color, so the increment builds up in the
            // sprite's alpha itself.
            value += CTime.instance.deltaTime / time;
            if (value >= 1.0f)
            {
                value = 1.0f;
                if (onProcess != null)
                {
                    onProcess(this, value, false);
                }
                // The hold uses Unity's WaitForSeconds and not CTime, so it runs on Unity's own
                // clock.
                yield return new WaitForSeconds(completeTime);
                if (onProcess != null)
                {
                    onProcess(this, value, true);
                }
                yield break;
            }
            if (onProcess != null)
            {
                onProcess(this, value, false);
            }
            yield return null;
        }
    }
    /// <summary>
    /// Alpha falls from 1 to 0, but the callback sees ReversValue rising from 0 to 1. Callbacks for
    /// both directions therefore get the same rising progress.
    /// </summary>
    public IEnumerator Fade_10_Process(float time, float completeTime = 0.0f, S.Action<UI_Curtain, float, bool> onProcess = null)
    {
        float ReversValue = 0.0f;
        value = 1.0f;
        if (onProcess != null)
        {
            onProcess(this, ReversValue, false);
        }
        while (true)
        {
            float t = CTime.instance.deltaTime / time;
            ReversValue += t;
            value -= t;
            if (value <= 0.0f)
            {
                value = 0.0f;
                ReversValue = 1.0f;
                if (onProcess != null)
                {
                    onProcess(this, ReversValue, false);
                }
                yield return new WaitForSeconds(completeTime);
                if (onProcess != null)
                {
                    onProcess(this, ReversValue, true);
                }
                yield break;
            }
            if (onProcess != null)
            {
                onProcess(this, ReversValue, false);
            }
            yield return null;
        }
    }
    public IEnumerator Fade_010_Process(float visibleTime, float visibleCompleteTime, S.Action<UI_Curtain, float, bool> onVisible, float removeTime, float removeCompleteTime, S.Action<UI_Curtain, float, bool> onRemove)
    {
        // Yielding the nested StartCoroutine waits for the first fade to end, including its hold
        // and final callback, before the second fade begins.
        yield return StartCoroutine(Fade_01_Process(visibleTime, visibleCompleteTime, onVisible));
        yield return StartCoroutine(Fade_10_Process(removeTime, removeCompleteTime, onRemove));
    }
    public IEnumerator Fade_101_Process(float removeTime, float removeCompleteTime, S.Action<UI_Curtain, float, bool> onRemove, float visibleTime, float visibleCompleteTime, S.Action<UI_Curtain, float, bool> onVisible)
    {
        yield return StartCoroutine(Fade_10_Process(removeTime, removeCompleteTime, onRemove));
        yield return StartCoroutine(Fade_01_Process(visibleTime, visibleCompleteTime, onVisible));
    }
}
