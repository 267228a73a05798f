// Part of the stand-in for the Unity engine: AnimationCurve and Keyframe, evaluated with cubic
// Hermite segments from the keys' tangents (straight lines when the tangents follow the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = 0f;
			m_OutTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null)
				m_Keys.AddRange(keys);
			Sort();
		}

		public AnimationCurve()
		{
		}

		public Keyframe[] keys {
			get { return m_Keys.ToArray(); }
			set {
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				Sort();
			}
		}

		public int length { get { return m_Keys.Count; } }

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public int AddKey(float time, float value)
		{
			// This overload gives the new key flat (zero) tangents, unlike Unity's AddKey(time,
			// value), which computes smooth tangents from the neighbouring keys, so between keys a
			// curve built this way evaluates differently from Unity.
			return AddKey(new Keyframe(time, value));
		}

		public int AddKey(Keyframe key)
		{
			for (int i = 0; i < m_Keys.Count; i++)
				if (m_Keys[i].time == key.time)
					return -1;
			m_Keys.Add(key);
			Sort();
			return m_Keys.IndexOf(key);
		}

		void Sort()
		{
			m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0)
				return 0f;
			if (n == 1)
				return m_Keys[0].value;
			float start = m_Keys[0].time;
			float end = m_Keys[n - 1].time;
			float span = end - start;
			if (time < start) {
				if (preWrapMode == WrapMode.Loop && span > 0f)
					time = start + Mathf.Repeat(time - start, span);
				else if (preWrapMode == WrapMode.PingPong && span > 0f)
					time = start + Mathf.PingPong(time - start, span);
				else
					return m_Keys[0].value;
			} else if (time > end) {
				if (postWrapMode == WrapMode.Loop && span > 0f)
					time = start + Mathf.Repeat(time - start, span);
				else if (postWrapMode == WrapMode.PingPong && span > 0f)
					time = start + Mathf.PingPong(time - start, span);
				else
					return m_Keys[n - 1].value;
			}
			int i = 0;
			while (i < n - 2 && time > m_Keys[i + 1].time)
				i++;
			Keyframe a = m_Keys[i];
			Keyframe b = m_Keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f)
				return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
				return a.value;
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
