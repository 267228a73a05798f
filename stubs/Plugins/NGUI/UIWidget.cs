// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a widget keeps only the state the game sets and reads; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public Color color {
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha {
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width {
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height {
		get { return mHeight; }
		set { mHeight = value; }
	}

	// Would size the widget to its picture; there are no pictures here, so the size stays.
	public virtual void MakePixelPerfect() {
	}
}
