// Part of the stand-in for the Unity engine: the host's side of it (not a Unity API). The host
// resets the engine, registers a builder for each scene, steps frames, and passes on input; the
// frame loop runs the scripts in Unity's order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
		static int pendingWork;
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();

		/// <summary>The uncaught exceptions of scripts (also written to the log), for the host to check.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>The folder Resources.Load reads.</summary>
		public static string ResourcesPath { get; set; }

		public static bool QuitRequested { get; internal set; }

		internal static bool Building { get; private set; }

		/// <summary>A 1x1 transparent PNG: the blank placeholder picture.</summary>
		public static readonly byte[] BlankPng = {
			0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
			0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
			0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00,
			0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
			0xAE, 0x42, 0x60, 0x82
		};

		/// <summary>Starts the engine afresh: no objects, no scenes, the clock at zero, the saved
		/// preferences read back from the data folder.</summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in Objects)
				MarkDestroyed(go);
			Objects.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			Action ignored;
			while (mainThread.TryDequeue(out ignored)) {
			}
			pendingDestroy.Clear();
			pendingLoads.Clear();
			Exceptions.Clear();
			Application.OpenedURLs.Clear();
			QuitRequested = false;
			Building = false;
			Time.Reset();
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.persistentDataPath = dataPath;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			Directory.CreateDirectory(dataPath);
			EngineModules.Reset();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		public static void SetPlatform(RuntimePlatform platform)
		{
			Application.platform = platform;
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.HostSetSize(width, height);
		}

		public static void SetSeed(int seed)
		{
			Random.Reset(seed);
		}

		/// <summary>Holds a button down (Fire1 is the tap); it reads as pressed in the next frame.</summary>
		public static void Press(string button)
		{
			Input.HostSetButton(button, true);
		}

		public static void Release(string button)
		{
			Input.HostSetButton(button, false);
		}

		public static void PressKey(KeyCode key)
		{
			Input.HostSetKey(key, true);
		}

		public static void ReleaseKey(KeyCode key)
		{
			Input.HostSetKey(key, false);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Input.HostSetMousePosition(position);
		}

		/// <summary>Queues an action to run on the main thread at the start of the next frame.</summary>
		public static void RunOnMainThread(Action action)
		{
			mainThread.Enqueue(action);
		}

		/// <summary>Runs the action on the main thread once the background task ends. Frames wait for
		/// such tasks (up to a bound), so a reply from this machine takes no game time.</summary>
		public static void RunWhenDone(System.Threading.Tasks.Task task, Action action)
		{
			System.Threading.Interlocked.Increment(ref pendingWork);
			task.ContinueWith(t => {
				mainThread.Enqueue(action);
				System.Threading.Interlocked.Decrement(ref pendingWork);
			});
		}

		/// <summary>The live objects (for the host's screen listing).</summary>
		public static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in Objects)
				if (!go.destroyed && go.activeInHierarchy)
					live.Add(go);
			return live;
		}

		/// <summary>Marks a hierarchy as a prefab asset: it never runs and Instantiate copies it.</summary>
		public static void MakeTemplate(GameObject root)
		{
			root.isTemplate = true;
			Objects.Remove(root);
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name, false);
				if (t != null)
					return t;
			}
			return null;
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index;
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
		}

		/// <summary>Loads a scene now: the objects not kept are destroyed, then the scene's builder
		/// makes the new ones, which wake once all are made.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in Objects.ToArray())
				if (!go.destroyed && go.transformComponent.parentTransform == null && !go.keptOnLoad && !go.isTemplate)
					DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Time.timeSinceLevelLoad = 0f;
			// This log line is the stub's own; Unity writes nothing to the console when a scene
			// loads.
			Debug.Log("Loaded scene " + name);
			Building = true;
			try {
				scenes[name]();
			} catch (Exception e) {
				Report(e);
			} finally {
				Building = false;
			}
			foreach (GameObject go in Objects.ToArray())
				if (go.transformComponent.parentTransform == null && !go.destroyed)
					Lifecycle.AwakenPending(go);
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Step(float seconds, float frameTime = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += frameTime)
				Frame(Math.Min(frameTime, seconds - t));
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			DateTime until = DateTime.UtcNow.AddSeconds(10);
			while (System.Threading.Volatile.Read(ref pendingWork) > 0 && DateTime.UtcNow < until)
				System.Threading.Thread.Sleep(1);
			Action action;
			while (mainThread.TryDequeue(out action)) {
				try {
					action();
				} catch (Exception e) {
					Report(e);
				}
			}
			RunStarts();
			if (Time.deltaTime > 0f) {
				// FixedUpdate and the physics step run once per frame with the frame's deltaTime,
				// unlike Unity, which runs them on a fixed timestep, zero or more times a frame.
				Message("FixedUpdate");
				foreach (Component c in Live())
					if (Enabled(c))
						c.EngineFixedUpdate(Time.deltaTime);
				Physics2DWorld.Step(Time.deltaTime);
			}
			Message("Update");
			foreach (Component c in Live())
				if (Enabled(c))
					c.EngineUpdate();
			foreach (Component c in Live()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.invocations.Count > 0)
					mb.RunInvocations();
			}
			RunCoroutines(false);
			Message("LateUpdate");
			GUI.BeginPass();
			// OnGUI is called once per frame here; Unity calls it at least for layout and repaint,
			// and again for each input event.
			Message("OnGUI");
			RunCoroutines(true);
			RunDestroys();
			RunLoads();
		}

		static List<Component> Live()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in Objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed && c.awakened)
							list.Add(c);
			return list;
		}

		static bool Enabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		static bool Running(Component c)
		{
			return !c.destroyed && c.owner.activeInHierarchy && Enabled(c);
		}

		static void RunStarts()
		{
			for (int round = 0; round < 10; round++) {
				bool any = false;
				foreach (Component c in Live()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.started || !Running(mb))
						continue;
					mb.started = true;
					any = true;
					System.Collections.IEnumerator routine = Lifecycle.Call(mb, "Start") as System.Collections.IEnumerator;
					if (routine != null && Running(mb))
						mb.StartCoroutine(routine);
				}
				if (!any)
					return;
			}
		}

		static void Message(string name)
		{
			foreach (Component c in Live()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.started && Running(mb) && Lifecycle.Has(mb, name))
					Lifecycle.Call(mb, name);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Component c in Live()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.coroutines.Count == 0)
					continue;
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (co.Ready(endOfFrame))
						co.Advance();
			}
		}

		internal static bool IsWaitable(object o)
		{
			PropertyInfo p = o.GetType().GetProperty("isDone");
			return p != null && p.PropertyType == typeof(bool);
		}

		internal static bool IsDone(object o)
		{
			return (bool)o.GetType().GetProperty("isDone").GetValue(o, null);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in pendingDestroy.ToArray()) {
				if (pair.Value > Time.time)
					continue;
				pendingDestroy.Remove(pair);
				if (pair.Key)
					DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy)
					Lifecycle.Deactivate(go);
				DestroyTree(go);
				Transform parent = go.transformComponent.parentTransform;
				if (parent != null)
					parent.children.Remove(go.transformComponent);
				return;
			}
			Component c = obj as Component;
			if (c != null) {
				if (c is Transform) {
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				if (c.awakened && c.owner.activeInHierarchy && c is Behaviour && ((Behaviour)c).enabled)
					Lifecycle.Call(c, "OnDisable");
				if (c.awakened)
					Lifecycle.Call(c, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c.awakened)
					Lifecycle.Call(c, "OnDestroy");
			foreach (Transform child in go.transformComponent.children.ToArray())
				DestroyTree(child.owner);
			MarkDestroyed(go);
			Objects.Remove(go);
		}

		static void RunLoads()
		{
			for (int i = 0; i < pendingLoads.Count; i++) {
				KeyValuePair<string, AsyncOperation> load = pendingLoads[i];
				if (load.Value != null && !load.Value.allowSceneActivation)
					continue;
				pendingLoads.RemoveAt(i);
				LoadScene(load.Key);
				if (load.Value != null)
					load.Value.done = true;
				foreach (Component c in Live())
					if (c is MonoBehaviour && Lifecycle.Has(c, "OnLevelWasLoaded"))
						Lifecycle.InvokeMessage(c, "OnLevelWasLoaded", Application.loadedLevel, true);
				return;
			}
		}
	}
}
