// Part of the stand-in for the Unity engine: Input, whose state the host sets between frames
// (HostSetButton, HostSetKey, HostSetMousePosition). A press reads as "down" in the next frame run
// and as held from then on; a release reads as "up" in the next frame. "Fire1" is the left mouse
// button (KeyCode.Mouse0), as in Unity's default input settings.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		sealed class State
		{
			public bool held;
			public int downFrame = -1;
			public int upFrame = -1;
		}

		static readonly Dictionary<KeyCode, State> s_Keys = new Dictionary<KeyCode, State>();
		static readonly Dictionary<string, State> s_Buttons = new Dictionary<string, State>();
		static Vector3 s_MousePosition;
		static int s_ResetFrame = -1;

		public static Vector3 mousePosition {
			get { return s_MousePosition; }
		}

		public static Touch[] touches {
			get { return new Touch[0]; }
		}

		static bool Blocked {
			get { return s_ResetFrame == Time.frameCount; }
		}

		static bool IsHeld(State s)
		{
			// A press and release between two frames still reads as held in the frame it is seen.
			return s != null && !Blocked && (s.held || s.downFrame == Time.frameCount);
		}

		static bool IsDown(State s)
		{
			return s != null && !Blocked && s.downFrame == Time.frameCount;
		}

		static bool IsUp(State s)
		{
			return s != null && !Blocked && s.upFrame == Time.frameCount;
		}

		static State Key(KeyCode key)
		{
			State s;
			s_Keys.TryGetValue(key, out s);
			return s;
		}

		static State Button(string name)
		{
			if (name == "Fire1")
				return Key(KeyCode.Mouse0);
			State s;
			s_Buttons.TryGetValue(name ?? "", out s);
			return s;
		}

		static void Press(State s, bool down)
		{
			int next = Time.frameCount + 1;
			if (down && !s.held) {
				s.held = true;
				s.downFrame = next;
			} else if (!down && s.held) {
				s.held = false;
				s.upFrame = next;
			}
		}

		public static bool GetKey(KeyCode key) { return IsHeld(Key(key)); }
		public static bool GetKeyUp(KeyCode key) { return IsUp(Key(key)); }

		public static bool GetButton(string buttonName) { return IsHeld(Button(buttonName)); }
		public static bool GetButtonDown(string buttonName) { return IsDown(Button(buttonName)); }
		public static bool GetButtonUp(string buttonName) { return IsUp(Button(buttonName)); }

		public static bool GetMouseButtonUp(int button) { return IsUp(Key(KeyCode.Mouse0 + button)); }

		// Every button and key reads as released for the rest of this frame.
		public static void ResetInputAxes()
		{
			s_ResetFrame = Time.frameCount;
		}

		// ---- host side ----

		internal static void HostSetButton(string name, bool down)
		{
			if (name == "Fire1") {
				HostSetKey(KeyCode.Mouse0, down);
				return;
			}
			State s;
			if (!s_Buttons.TryGetValue(name, out s)) {
				s = new State();
				s_Buttons[name] = s;
			}
			Press(s, down);
		}

		internal static void HostSetKey(KeyCode key, bool down)
		{
			State s;
			if (!s_Keys.TryGetValue(key, out s)) {
				s = new State();
				s_Keys[key] = s;
			}
			Press(s, down);
		}

		internal static void HostSetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		internal static void Reset()
		{
			s_Keys.Clear();
			s_Buttons.Clear();
			s_MousePosition = Vector3.zero;
			s_ResetFrame = -1;
		}
	}
}
