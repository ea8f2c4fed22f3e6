/*
 * Game object data for a suit; it adds no fields of its own.
 */
using UnityEngine;

public class SuitData : GameObjectData {
}
