using UnityEngine;

/// <summary>
/// Keeps a particle system moving by real time while the game is paused (Time.timeScale 0), and
/// keeps the last real-time frame step in _UnpauseParticledeltaTime for code that steps other
/// particle systems by hand.
/// </summary>
public class UnpauseParticleSystem : MonoBehaviour {

	/// <summary>
	/// Real seconds between the last two frames; 0 until an instance has run a frame.
	/// </summary>
	public static float _UnpauseParticledeltaTime;

	private float lastRealTime;
	private ParticleSystem particle;

	void Awake () {
		particle = GetComponent<ParticleSystem>();
	}

	void Start () {
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update () {
		float now = Time.realtimeSinceStartup;
		_UnpauseParticledeltaTime = now - lastRealTime;
		lastRealTime = now;
		// Unpaused, the system runs on game time by itself; paused, it is stepped on from where
		// it is, children too.
		if (Time.timeScale == 0f && particle != null) {
			particle.Simulate(_UnpauseParticledeltaTime, true, false);
		}
	}
}
