// Part of the stand-in for the Unity engine: sound. Nothing is heard; an AudioSource keeps its play
// state and advances it in real (unscaled) time, as Unity's audio goes on while timeScale is 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// The length of a blank placeholder clip, in seconds.
		internal const float PlaceholderLength = 2f;

		float m_Length;

		AudioClip()
		{
		}

		public float length {
			get { return m_Length; }
		}

		public int frequency {
			get { return 44100; }
		}

		public int channels {
			get { return 2; }
		}

		public int samples {
			get { return (int)(m_Length * frequency); }
		}

		// A silent clip of the given name and length (the host's and Resources' placeholders).
		public static AudioClip CreateBlank(string name, float lengthSeconds)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.m_Length = lengthSeconds;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool ignoreListenerPause;
		public int priority = 128;

		bool m_Playing;
		bool m_Paused;
		float m_Time;
		float m_Delay;
		bool m_Controlled;
		readonly List<float> m_OneShots = new List<float>();

		public float time {
			get { return m_Time; }
			set { m_Time = value < 0f ? 0f : value; }
		}

		public bool isPlaying {
			get { return (m_Playing && !m_Paused) || m_OneShots.Count > 0; }
		}

		public override bool enabled {
			get { return base.enabled; }
			set {
				if (!value && base.enabled)
					StopAll();
				base.enabled = value;
			}
		}

		public void Play()
		{
			m_Controlled = true;
			if (m_Paused && m_Playing) {
				m_Paused = false;
				return;
			}
			m_Playing = clip != null;
			m_Paused = false;
			m_Time = 0f;
			m_Delay = 0f;
		}

		// Unity 4: the delay is in samples of 44.1 kHz.
		public void Play(ulong delay)
		{
			PlayDelayed(delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			Play();
			m_Delay = delay > 0f ? delay : 0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				m_OneShots.Add(clip.length);
		}

		public void Stop()
		{
			m_Controlled = true;
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
			m_Delay = 0f;
		}

		public void Pause()
		{
			m_Controlled = true;
			if (m_Playing)
				m_Paused = true;
		}

		void StopAll()
		{
			Stop();
			m_OneShots.Clear();
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}

		internal override void EngineUpdate()
		{
			// Play On Awake: the first frame the source runs, unless a script already played or
			// stopped it.
			if (!m_Controlled) {
				m_Controlled = true;
				if (playOnAwake && clip != null)
					Play();
			}
			float dt = AudioListener.pause && !ignoreListenerPause ? 0f : Time.unscaledDeltaTime;
			for (int i = m_OneShots.Count - 1; i >= 0; i--) {
				m_OneShots[i] -= dt;
				if (m_OneShots[i] <= 0f)
					m_OneShots.RemoveAt(i);
			}
			if (!m_Playing || m_Paused)
				return;
			if (m_Delay > 0f) {
				m_Delay -= dt;
				return;
			}
			float length = clip == null ? 0f : clip.length;
			m_Time += dt * (pitch > 0f ? pitch : 1f);
			if (m_Time >= length) {
				if (loop && length > 0f) {
					m_Time %= length;
				} else {
					m_Playing = false;
					m_Time = 0f;
				}
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; }
		public static bool pause { get; set; }

		internal static void Reset()
		{
			volume = 1f;
			pause = false;
		}
	}
}
