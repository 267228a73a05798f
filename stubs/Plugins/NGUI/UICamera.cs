// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// only the object under the finger, which the host sets (null when the tap is not on the UI).
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static GameObject hoveredObject;
}
