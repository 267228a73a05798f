// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a scroll view; nothing is drawn or dragged here, so there is no position to reset.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	public void ResetPosition() {
	}
}
