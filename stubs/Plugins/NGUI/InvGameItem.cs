// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// one item of NGUI's inventory example: a kind of item with a quality and a level.
public class InvGameItem {
	public enum Quality {
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
		_LastDoNotUse,
	}

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	int mBaseItemID;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi) {
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public InvBaseItem baseItem {
		get { return mBaseItem; }
	}
}
