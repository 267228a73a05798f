// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// fades the widget (or else the panel) on the object from alpha `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished) {
		float value = from * (1f - factor) + to * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.alpha = value;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = value;
	}
}
