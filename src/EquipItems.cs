using UnityEngine;

/// <summary>
/// Attach this script to the player or some other game object, then drag and drop some items into the item list field.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// List of item IDs you wish to equip.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Equip the player with all of the specified items.
	/// </summary>

	void Start ()
	{
		// Adds InvEquipment if the object has none, then equips each listed id.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equip = GetComponent<InvEquipment>();
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();
			const int maxQualityIndex = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				// Unknown ids are skipped with a warning, and the remaining ids are still
				// equipped.
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// Integer Random.Range excludes its upper bound, so quality runs from 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQualityIndex);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equip.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// Removes this component after Start, whether or not anything was equipped, so it runs
		// once.
		Object.Destroy(this);
	}
}
