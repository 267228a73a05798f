// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a grid lines up its active children, in their order, one cell apart.
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement {
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Left to right, or top to bottom; inactive children take no place.
	public void Reposition() {
		int index = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			float z = child.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				child.localPosition = new Vector3(index * cellWidth, 0f, z);
			else
				child.localPosition = new Vector3(0f, -index * cellHeight, z);
			index++;
		}
	}
}
