// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a sprite widget keeps the name of its picture and how much of it is filled.
using UnityEngine;

public class UISprite : UIWidget {
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public string spriteName {
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
