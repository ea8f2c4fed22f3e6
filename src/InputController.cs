/*
 * Base for motorbike input sources: subclasses override Initialize and report changes through
 * onInput as a code and a value.
 */
using System;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public Action<InputCode, float> onInput = null;

    public virtual void Initialize(int motorbikePositionIndex, MotorbikeController motorbike)
    {
    }

    //입력 코드
    public enum InputCode
    {
        Start = 0, //시작
        Escape, //취소
        AcceleratorBrake, //엑셀 & 브레이크
        Handle //핸들
    }
}
