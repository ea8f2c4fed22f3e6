/*
 * Declares HelmetData, a GameObjectData subclass that adds no members.
 */
using System.Xml.Serialization;
using UnityEngine;

public class HelmetData : GameObjectData
{
}
