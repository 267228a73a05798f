// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// turns the object from the Euler angles `from` to `to` (a full turn is 0 to 360).
using UnityEngine;

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}
