/*
 * Advances the particle system each frame by the real time elapsed since the previous frame, so it
 * keeps animating while Time.timeScale is zero.
 */
using UnityEngine;

/// <summary>
/// 这个类给了粒子系统一个“单步”快进,
/// 每帧按真实经过的时间推进粒子模拟.
/// </summary>
public class ParticleAnimator : MonoBehaviour
{

    private double lastTime;
    private ParticleSystem particle;

    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }
    private void Update()
    {
        var elapsed = Time.realtimeSinceStartup - (float)lastTime;
        // Passing false for restart keeps the existing particles, and passing true for
        // withChildren steps child systems as well.
        particle.Simulate(elapsed, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
