// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// the items worn by a character of NGUI's inventory example, one per slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour {
	InvGameItem[] mItems;

	// Puts the item in the slot its kind names; returns what was there before.
	public InvGameItem Equip(InvGameItem item) {
		if (item == null || item.baseItem == null)
			return item;
		return Replace(item.baseItem.slot, item);
	}

	// Puts the item (or nothing) in the slot and returns the previous one; an item that does not
	// fit the slot is handed back unchanged.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse)
			return item;
		if (item != null && item.baseItem != null && item.baseItem.slot != slot)
			return item;
		if (mItems == null)
			mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		int i = (int)slot;
		InvGameItem prev = mItems[i];
		mItems[i] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) {
		if (mItems == null || slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse)
			return null;
		return mItems[(int)slot];
	}
}
