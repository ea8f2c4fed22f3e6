/*
 * Serialized asset holding a target object and an ordered list of named items, some marked as
 * separators. Item.target is not serialized, so it is empty after loading and must be assigned at
 * runtime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HierarchyOrganizer : EasyScriptableObject<HierarchyOrganizer>
{
    public static readonly string ASSET_PATH = "Prefab/Manager/HierarchyOrganizer";
    private static HierarchyOrganizer _instance = null;
    public GameObject target;
    public List<Item> items;

    [System.Serializable]
    public class Item
    {
        public bool separator;
        public string name;
        [NonSerialized]
        public Transform target;

        public Item() {}
        public Item(string name) { this.name = name; }
    }
}
