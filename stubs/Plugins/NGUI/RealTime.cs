// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// the clock that ignores Time.timeScale, which NGUI's tweens and the game read.
using UnityEngine;

public static class RealTime {
	public static float time {
		get { return Time.unscaledTime; }
	}

	public static float deltaTime {
		get { return Time.unscaledDeltaTime; }
	}
}
