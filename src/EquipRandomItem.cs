/*
 * On click, equips the equipment target with a random item from the first database's list. The
 * item gets a random quality and a level between the base item's minimum and maximum.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to equip a random item on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick ()
    {
        if (equipment == null) return;
        var items = InvDatabase.list[0].items;
        if (items.Count == 0) return;

        int maxQuality = 12;

        // Random.Range with int arguments excludes the upper bound, so index always falls inside
        // the list.
        int index = Random.Range(0, items.Count);
        InvBaseItem baseItem = items[index];
        InvGameItem item = new InvGameItem(index, baseItem);
        item.quality = (InvGameItem.Quality)(Random.Range(0, maxQuality));
        item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
        equipment.Equip(item);
    }
}
