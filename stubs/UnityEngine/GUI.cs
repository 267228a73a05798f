// Part of the stand-in for the Unity engine: the immediate-mode GUI. It draws nothing and no button
// is ever clicked (taps reach the game through Input and the host's UI clicks).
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

		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return false; }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, Texture image) { }

		public static void DrawTexture(Rect position, Texture image) { }

		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}
}
