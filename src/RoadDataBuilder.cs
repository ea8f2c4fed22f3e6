/*
 * Empty MonoBehaviour component; it has no fields or methods.
 */
using UnityEngine;

public class RoadDataBuilder : MonoBehaviour {
}
