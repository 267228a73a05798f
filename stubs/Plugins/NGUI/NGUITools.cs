// Stand-in for NGUI (the UI plug-in), written from its callers in the game's sources:
// the helpers the game calls. Sounds are not played but recorded for the host to read.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	static float mSoundVolume = 1f;

	// Not NGUI's: every clip PlaySound would have played, in order, for the host to read.
	public static readonly List<AudioClip> playedClips = new List<AudioClip>();

	public static float soundVolume {
		get { return mSoundVolume; }
		set { mSoundVolume = value; }
	}

	// A muted sound (volume at or near 0) is not played, so not recorded.
	public static void PlaySound(AudioClip clip) {
		if (clip == null || mSoundVolume <= 0.01f)
			return;
		playedClips.Add(clip);
	}

	// An instance of the prefab as a child of the parent, at the parent's origin, on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component {
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		return comp;
	}

	// Both ends included.
	public static int RandomRange(int min, int max) {
		if (min == max)
			return min;
		return Random.Range(min, max + 1);
	}
}
