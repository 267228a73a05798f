// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// the base of the tweens. An enabled tween moves its factor from 0 to 1 (or back) over
// `duration` seconds after `delay`, in real time when ignoreTimeScale is set, else in game time,
// and has the subclass apply the eased factor. A Once tween that reaches its end disables itself,
// then runs onFinished and sends callWhenFinished to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method {
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style {
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime;
	float mFactor;
	float mDirection = 1f;

	void Update() {
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;

		if (!mStarted) {
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
			return;

		mFactor += mDirection * (duration > 0f ? delta / duration : 1f);

		if (style == Style.Loop) {
			mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 2f - mFactor;
				mDirection = -mDirection;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}

		bool atEnd = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		if (style == Style.Once && atEnd) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		} else {
			Sample(mFactor, false);
		}
	}

	public void PlayForward() {
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

	// Runs from where the tween stands, in the given direction.
	public void Play(bool forward) {
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction; the delay counts again from the next frame.
	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// The finish callbacks become just this one (a new list, so copies of a prefab never share it).
	public void SetOnFinished(EventDelegate del) {
		onFinished = new List<EventDelegate>();
		onFinished.Add(del);
	}

	public void SetOnFinished(EventDelegate.Callback del) {
		SetOnFinished(new EventDelegate(del));
	}

	void Sample(float factor, bool isFinished) {
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	float Ease(float f) {
		switch (method) {
			case Method.EaseIn:
				return 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
			case Method.EaseOut:
				return Mathf.Sin(f * Mathf.PI * 0.5f);
			case Method.EaseInOut:
				return 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
			case Method.BounceIn:
				return 1f - Bounce(1f - f);
			case Method.BounceOut:
				return Bounce(f);
		}
		return f;
	}

	// A ball dropped from 1 that bounces three times before resting at 1.
	static float Bounce(float f) {
		if (f < 1f / 2.75f)
			return 7.5625f * f * f;
		if (f < 2f / 2.75f) {
			f -= 1.5f / 2.75f;
			return 7.5625f * f * f + 0.75f;
		}
		if (f < 2.5f / 2.75f) {
			f -= 2.25f / 2.75f;
			return 7.5625f * f * f + 0.9375f;
		}
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}

	// Applies the eased factor (0 is `from`, 1 is `to`).
	protected abstract void OnUpdate(float factor, bool isFinished);
}
