// Stand-in for NGUI (the UI plug-in), for the scenes the host builds: a button part that shows
// (or hides) its target when the button's object is sent OnClick.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour {
	public GameObject target;
	public bool state = true;

	void OnClick() {
		if (target != null)
			target.SetActive(state);
	}
}
