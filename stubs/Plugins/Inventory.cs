// Stand-in for NGUI's example inventory (InvDatabase, InvBaseItem, InvGameItem, InvEquipment): plain item records and an equipment list.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public int id;
	public int minItemLevel;
	public int maxItemLevel;
}

public class InvGameItem
{
	/// <summary>Item quality; the examples pick it as a number from 0 to 11.</summary>
	public enum Quality { }

	readonly int _baseItemID;
	readonly InvBaseItem _baseItem;

	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		_baseItemID = id;
		_baseItem = baseItem;
	}
}

/// <summary>A database of items; every enabled one is in list.</summary>
public class InvDatabase : MonoBehaviour
{
	public static readonly List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>The first item with that id in any enabled database, or null.</summary>
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items)
				if (item.id == id) return item;
		return null;
	}
}

/// <summary>Keeps the items equipped on its object.</summary>
public class InvEquipment : MonoBehaviour
{
	readonly List<InvGameItem> _items = new List<InvGameItem>();

	public void Equip(InvGameItem item) { if (item != null) _items.Add(item); }
}
