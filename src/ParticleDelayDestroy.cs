using UnityEngine;

/// <summary>
/// 粒子在自身生命周期自动结束.
/// </summary>
public class ParticleDelayDestroy : MonoBehaviour {

	public float destroyDelay = 1f;
	float liveTime;
	// Update is called once per frame
	void Update () {
		// This uses scaled time, so the countdown stops while Time.timeScale is zero.
		if (liveTime > destroyDelay)
		{
			Destroy(gameObject);
		}
		else
		{
			liveTime += Time.deltaTime;
		}
	}
}
