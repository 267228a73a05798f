using UnityEngine;

/// <summary>
/// Example script showing how to create an equipment slot that you can drag items onto.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// What type of item is accepted by this slot?
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// With no equipment assigned, the slot shows no item.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Retrieve the item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment assigned, the item is handed back unchanged and nothing is stored in
		// the slot.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
