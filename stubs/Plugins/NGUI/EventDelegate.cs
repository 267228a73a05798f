// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// a callback kept in a tween's onFinished list or a button's onClick list. The game makes them
// from a C# callback; a scene or prefab names a public method of a script instead, as NGUI's
// inspector does, and that form is kept when the object is copied by Instantiate.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate {
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate() {
	}

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		mTarget = target;
		mMethodName = methodName;
	}

	// False when there was nothing to call (no callback, or the target script is gone).
	public bool Execute() {
		if (mCallback != null) {
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return false;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null)
			return false;
		method.Invoke(mTarget, null);
		return true;
	}

	// Runs every delegate of the list; a callback may change the list, so a copy is walked.
	public static void Execute(List<EventDelegate> list) {
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray()) {
			if (del != null)
				del.Execute();
		}
	}
}
