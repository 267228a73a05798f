// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a list of item kinds of NGUI's inventory example, found among the live objects.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour {
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	// The databases on the active objects.
	public static InvDatabase[] list {
		get { return FindObjectsOfType<InvDatabase>(); }
	}

	// A full id holds the database id in its upper 16 bits and the item's id16 in the lower ones.
	public static InvBaseItem FindByID(int id32) {
		int dbID = id32 >> 16;
		int id16 = id32 & 0xFFFF;
		foreach (InvDatabase db in list) {
			if (db.databaseID != dbID)
				continue;
			foreach (InvBaseItem item in db.items) {
				if (item != null && item.id16 == id16)
					return item;
			}
		}
		return null;
	}
}
