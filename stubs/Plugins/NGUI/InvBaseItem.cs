// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// an item kind of NGUI's inventory example, as kept in an InvDatabase.
[System.Serializable]
public class InvBaseItem {
	public enum Slot {
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse,
	}

	// The item's id within its database (see InvDatabase.FindByID).
	public int id16;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}
