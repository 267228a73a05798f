// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a widget showing a whole texture, which it keeps.
using UnityEngine;

public class UITexture : UIWidget {
	[SerializeField] Texture mTexture;

	public Texture mainTexture {
		get { return mTexture; }
		set { mTexture = value; }
	}
}
