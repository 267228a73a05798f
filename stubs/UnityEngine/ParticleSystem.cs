// Part of the stand-in for the Unity engine: ParticleSystem keeps its play state and clock only
// (no particles are made); ParticleSystemRenderer is a Renderer for its sorting settings.
namespace UnityEngine
{
	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startDelay;
		public float startLifetime = 5f;
		public float playbackSpeed = 1f;

		bool m_Playing;
		bool m_Paused;
		bool m_Controlled;
		float m_Time;

		public float time {
			get { return m_Time; }
			set { m_Time = value; }
		}

		public bool isPlaying {
			get { return m_Playing && !m_Paused; }
		}

		public bool isPaused {
			get { return m_Playing && m_Paused; }
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) {
				p.m_Controlled = true;
				if (!p.m_Playing)
					p.m_Time = 0f;
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) {
				p.m_Controlled = true;
				p.m_Playing = false;
				p.m_Paused = false;
				p.m_Time = 0f;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) {
				p.m_Controlled = true;
				if (p.m_Playing)
					p.m_Paused = true;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		/// <summary>
		/// Reports only whether the system or a child is playing, so it turns false the moment Stop
		/// is called, unlike Unity, which stays true while emitted particles are still alive.
		/// </summary>
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren))
				if (p.m_Playing)
					return true;
			return false;
		}

		public void Emit(int count)
		{
		}

		// Moves the system t seconds on (from the start when restart), and leaves it paused there.
		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		public void Simulate(float t, bool withChildren)
		{
			Simulate(t, withChildren, true);
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem p in Family(withChildren)) {
				p.m_Controlled = true;
				if (restart || !p.m_Playing)
					p.m_Time = 0f;
				p.m_Playing = true;
				p.m_Paused = true;
				p.Advance(t);
			}
		}

		void Advance(float dt)
		{
			m_Time += dt * playbackSpeed;
			if (!loop && m_Time >= startDelay + duration + startLifetime) {
				m_Playing = false;
				m_Paused = false;
			}
		}

		internal override void EngineUpdate()
		{
			if (!m_Controlled) {
				m_Controlled = true;
				if (playOnAwake)
					Play(false);
			}
			if (m_Playing && !m_Paused)
				Advance(Time.deltaTime);
		}
	}
}
