using System.Collections;
using UnityEngine;

/// <summary>
/// On the combo star particle prefab: plays the stars where the animal landed, flies them to a
/// target (the power bar), calls back when they arrive, then removes itself. Timed in real
/// seconds, so it also finishes while the game is paused.
/// </summary>
public class ParticleCollectController : MonoBehaviour {

	/// <summary>
	/// Real seconds the stars stay at the landing point before they fly.
	/// </summary>
	public float showTime = 0.3f;

	/// <summary>
	/// Real seconds the flight takes.
	/// </summary>
	public float flyTime = 0.5f;

	public void ShowParticleAndCollect(Vector3 atPosition, GameObject toObject, System.Action callback)
	{
		transform.position = atPosition;
		ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
		if (particle != null) {
			particle.Play();
		}
		StartCoroutine(Collect(atPosition, toObject, callback));
	}

	IEnumerator Collect(Vector3 atPosition, GameObject toObject, System.Action callback)
	{
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < showTime) {
			yield return null;
		}

		startTime = Time.realtimeSinceStartup;
		float t = 0f;
		while (t < 1f && toObject != null) {
			t = flyTime > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / flyTime) : 1f;
			// The target is read every frame, as the power bar moves with the climbing camera.
			transform.position = Vector3.Lerp(atPosition, toObject.transform.position, t);
			yield return null;
		}

		if (callback != null) {
			callback();
		}
		Destroy(gameObject);
	}
}
