using UnityEngine;

/// <summary>
/// Example script showing how to create a set of items on start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	// You can specify item IDs here
	public int[] itemIDs;

	void Start ()
	{
		// If linked items were specified
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Equipment list -- either a monster, or a character
			InvEquipment equipment = GetComponent<InvEquipment>();
			// Reuses an existing InvEquipment or adds one, so items always have a target.
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// NOTE: You don't really need to do this validation if you're sure
			// the database has all the inventory items. However, if you have
			// more than one inventory database, this will make sure that you
			// aren't using items that don't exist.

			int maxQuality = 12;

			// For each specified item
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				// IDs that cannot be resolved are logged and skipped; the loop continues.
				int id = itemIDs[i];

				// Find the item
				InvBaseItem item = InvDatabase.FindByID(id);

				// If this looks to be a valid item
				if (item != null)
				{
					InvGameItem gi = new InvGameItem(id, item);
					// Integer Random.Range excludes its upper bound, so quality ranges from 0 to
					// 11.
					gi.quality = (InvGameItem.Quality)(Random.Range(0, maxQuality));
					gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					equipment.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Removes only this component, on every start, whether or not IDs were given. The equipped
		// items stay.
		Destroy(this);
	}
}
