// Part of the stand-in for the Unity engine: Animator. It keeps the parameters and fires the
// animation events the clips would fire: whoever builds the animated object gives them with
// AddEvent (a state, or a bool parameter, a delay in scaled seconds and a method), and the method
// is sent to the object that long after the state is played or the parameter is set (a bool only
// when it turns true). Playing or setting the same name again starts its wait afresh; other names
// do not cancel it. The state "" is the entry state, which plays by itself when the animator first
// updates.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}

	public sealed class Animator : Behaviour
	{
		// An event given by the builder of the object (kept when the object is copied).
		sealed class EventSpec
		{
			public string key;
			public float delay;
			public string method;
		}

		sealed class Pending
		{
			public string key;
			public float remaining;
			public string method;
		}

		public float speed = 1f;
		public AnimatorUpdateMode updateMode;

		List<EventSpec> m_Events = new List<EventSpec>();
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly List<Pending> m_Pending = new List<Pending>();
		bool m_Entered;

		// Host's builder API: when stateOrParameter is played (or set, for a bool),
		// methodName is sent to this object delaySeconds later (scaled time, times speed).
		public void AddEvent(string stateOrParameter, float delaySeconds, string methodName)
		{
			m_Events.Add(new EventSpec { key = stateOrParameter, delay = delaySeconds, method = methodName });
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Fire(stateName);
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Play(stateName, layer);
		}

		public bool GetBool(string name)
		{
			bool v;
			return m_Bools.TryGetValue(name, out v) && v;
		}

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			m_Bools[name] = value;
			if (value && !was)
				Fire(name);
		}

		public float GetFloat(string name)
		{
			float v;
			return m_Floats.TryGetValue(name, out v) ? v : 0f;
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		void Fire(string key)
		{
			m_Pending.RemoveAll(p => p.key == key);
			foreach (EventSpec e in m_Events)
				if (e.key == key)
					m_Pending.Add(new Pending { key = key, remaining = e.delay, method = e.method });
			// An event at no delay is sent in the next update, as a clip's first frame would.
		}

		internal override void EngineUpdate()
		{
			float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			if (!m_Entered) {
				m_Entered = true;
				Fire("");
			}
			if (m_Pending.Count == 0)
				return;
			List<Pending> due = new List<Pending>();
			foreach (Pending p in m_Pending) {
				p.remaining -= dt;
				if (p.remaining <= 0f)
					due.Add(p);
			}
			due.Sort((a, b) => a.remaining.CompareTo(b.remaining));
			foreach (Pending p in due) {
				if (!m_Pending.Remove(p))
					continue;
				if (destroyed || gameObject == null || !gameObject.activeInHierarchy)
					return;
				gameObject.SendMessage(p.method, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
