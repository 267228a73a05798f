// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// the base of an inventory slot of NGUI's inventory example; the slot says which item it shows
// and how an item is put in it.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour {
	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);
}
