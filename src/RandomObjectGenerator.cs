/*
 * Component with no fields or methods, so it adds no behavior.
 */
using UnityEngine;
using TweenEvent;
using TweenFunction;

public class RandomObjectGenerator : MonoBehaviour {
}
