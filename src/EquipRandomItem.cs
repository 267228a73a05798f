using UnityEngine;

/// <summary>
/// Attaching this script to an object will equip a random item, if there is an InvEquipment component present.
/// Useful for testing random item generation and checking how it fits with the rest of your items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Picks only from the first database, and throws if InvDatabase.list is empty.
		var list = InvDatabase.list[0].items;

		if (list.Count == 0) return;
		const int maxQualityIndex = 12;

		int id = Random.Range(0, list.Count);
		InvBaseItem baseItem = list[id];

		// The list index is passed as the item id.
		InvGameItem newItem = new InvGameItem(id, baseItem);
		// Integer Random.Range excludes its upper bound, so quality runs from 0 to 11.
		newItem.quality = (InvGameItem.Quality)Random.Range(0, maxQualityIndex);
		newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(newItem);
	}
}
