// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a button keeps its state, its sprite name and its click handlers. Taps are not read here:
// the host sends OnClick to the button's object, as NGUI's camera does, or calls the method.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
	public enum State {
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public virtual void SetState(State state, bool instant) {
		mState = state;
	}
}

public class UIButton : UIButtonColor {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] bool mIsEnabled = true;

	// The sprite on the button's object shows this name (there are no hover, pressed or
	// disabled sprites in this game, so it shows it in every state).
	public string normalSprite {
		get { return mNormalSprite; }
		set {
			mNormalSprite = value;
			ShowSprite();
		}
	}

	public bool isEnabled {
		get { return enabled && mIsEnabled; }
		set {
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	void OnClick() {
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}

	public override void SetState(State state, bool instant) {
		base.SetState(state, instant);
		ShowSprite();
	}

	void ShowSprite() {
		if (string.IsNullOrEmpty(mNormalSprite))
			return;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
			sprite.spriteName = mNormalSprite;
	}
}
