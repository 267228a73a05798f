// Stand-in for the torreno coroutine helpers (RadicalRoutine, WaitForRealtimeSeconds). The callers
// use them both with and without "using torreno", so the types are in the global namespace and the
// torreno namespace exists for the using directive.
using System.Collections;
using UnityEngine;

namespace torreno {
	// Placeholder so that "using torreno;" names an existing namespace.
	internal static class NamespacePlaceholder {
	}
}

public static class RadicalRoutine {
	/// <summary>
	/// Wraps a coroutine for StartCoroutine: yields what the routine yields, step by step, until
	/// it ends.
	/// </summary>
	public static IEnumerator Run(IEnumerator routine) {
		while (routine.MoveNext()) {
			yield return routine.Current;
		}
	}
}

/// <summary>
/// A yield instruction that waits in real time, whatever Time.timeScale is. It is a nested
/// IEnumerator that keeps running (MoveNext true) until Time.realtimeSinceStartup reaches the end.
/// </summary>
public class WaitForRealtimeSeconds : IEnumerator {
	float endTime;

	public WaitForRealtimeSeconds(float seconds) {
		endTime = Time.realtimeSinceStartup + seconds;
	}

	public object Current {
		get { return null; }
	}

	public bool MoveNext() {
		return Time.realtimeSinceStartup < endTime;
	}

	public void Reset() {
	}
}
