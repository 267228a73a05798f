// Part of the stand-in for the Unity engine: the immediate-mode GUI. It draws nothing. OnGUI runs once
// a frame after LateUpdate; in the frame a tap ends (the left mouse button comes up), the first
// GUI.Button drawn whose rectangle (inside its groups, top-left origin) holds the tap's point reports
// the click, and the tap is then used up, as an IMGUI event is.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;

		public static GUIContent none {
			get { return new GUIContent(""); }
		}

		public GUIContent()
		{
			text = "";
			tooltip = "";
		}

		public GUIContent(string text)
		{
			this.text = text;
			tooltip = "";
		}

		public GUIContent(Texture image)
		{
			this.image = image;
			text = "";
			tooltip = "";
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
			tooltip = "";
		}
	}

	public sealed class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public bool wordWrap;

		public static GUIStyle none {
			get { return new GUIStyle(); }
		}

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}
	}

	public static class GUI
	{
		public static int depth { get; set; }
		public static bool enabled { get; set; }
		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		public static Color contentColor { get; set; }

		static GUI()
		{
			enabled = true;
			color = Color.white;
			backgroundColor = Color.white;
			contentColor = Color.white;
		}

		static bool s_Used;
		static readonly List<Vector2> s_Groups = new List<Vector2>();

		internal static void BeginPass()
		{
			s_Used = false;
			s_Groups.Clear();
		}

		static bool Clicked(Rect position)
		{
			if (s_Used || !Input.GetMouseButtonUp(0))
				return false;
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			foreach (Vector2 origin in s_Groups)
				p -= origin;
			if (!position.Contains(p))
				return false;
			s_Used = true;
			return true;
		}

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, Texture image) { return Clicked(position); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(position); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(position); }

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, Texture image) { }

		public static void BeginGroup(Rect position) { s_Groups.Add(new Vector2(position.x, position.y)); }
		public static void EndGroup() { if (s_Groups.Count > 0) s_Groups.RemoveAt(s_Groups.Count - 1); }
	}
}
