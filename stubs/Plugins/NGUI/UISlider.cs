// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a progress bar keeps its value, from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour {
	[SerializeField] float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
