// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a frame animation keeps its speed and loop setting; Reset starts it again from the first frame.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour {
	public int framesPerSecond = 30;
	public bool loop = true;

	bool mActive = true;

	public bool isPlaying {
		get { return enabled && mActive; }
	}

	public void Reset() {
		mActive = true;
	}
}
