// Part of the stand-in for the Unity engine: the application (platform, data folder, scene loads
// through the host's scene builders, URLs and screenshots, which are recorded).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>The URLs the game opened, in order (read by the host).</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string dataPath {
			get { return persistentDataPath; }
		}

		public static void LoadLevel(string name)
		{
			EngineHost.RequestLoad(name, null);
		}

		public static void LoadLevel(int index)
		{
			EngineHost.RequestLoad(EngineHost.SceneName(index), null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(name, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadLevelAsync(EngineHost.SceneName(index));
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			OpenedURLs.Add(url);
		}

		/// <summary>Writes a blank placeholder picture where the game asked for a screenshot.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, EngineHost.BlankPng);
			Debug.Log("Application.CaptureScreenshot " + path);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		bool allow = true;
		internal bool done;

		public bool isDone {
			get { return done; }
		}

		public float progress {
			get { return done ? 1f : 0.9f; }
		}

		public int priority { get; set; }

		public bool allowSceneActivation {
			get { return allow; }
			set { allow = value; }
		}
	}
}
