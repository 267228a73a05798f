// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// moves the object's local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}
