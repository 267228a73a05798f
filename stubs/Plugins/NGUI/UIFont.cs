// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a bitmap font, only handed to labels.
using UnityEngine;

public class UIFont : MonoBehaviour {
}
