// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// keeps which child of the grid is centered and tells its listeners at once (no spring motion).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public EventDelegate.Callback onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject {
		get { return mCenteredObject; }
	}

	public void CenterOn(Transform target) {
		if (target == null)
			return;
		mCenteredObject = target.gameObject;
		if (onCenter != null)
			onCenter(mCenteredObject);
		if (onFinished != null)
			onFinished();
	}
}
