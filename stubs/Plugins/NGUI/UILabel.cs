// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a text widget keeps its text and font.
using UnityEngine;

public class UILabel : UIWidget {
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;

	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont bitmapFont {
		get { return mFont; }
		set { mFont = value; }
	}
}
