// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a panel keeps its draw order and its alpha (which TweenAlpha may change).
using UnityEngine;

public class UIPanel : MonoBehaviour {
	[SerializeField] int mDepth;
	[SerializeField] float mAlpha = 1f;

	public int depth {
		get { return mDepth; }
		set { mDepth = value; }
	}

	public float alpha {
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
