// The host's commands: starts the game, then passes on what is typed as the player (taps, button
// clicks) or the phone (native replies) would, and shows the screen, the saved values and the
// device calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds no state of its own except UICamera.hoveredObject, which it sets and clears around touches
/// and clicks. Each command that acts on the game also runs at least one engine frame of FrameTime,
/// so its effect is visible to the next command without a wait.
/// </summary>
public static class Host
{
	/// <summary>
	/// The time one simulated frame covers, about 0.0333 seconds. A tap spends two such frames
	/// (press, then release); hold, click, native and load spend one.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	/// <summary>
	/// Keys that start with this prefix are listed in the second group of the prefs output with the
	/// prefix removed, so "ObscuredUserDefaults.coins" prints as "coins".
	/// </summary>
	const string ObscuredPrefix = "ObscuredUserDefaults.";

	/// <summary>Starts the engine on the data folder (or lets fresh reset it and the game), the
	/// server stand-in, and the first scene.</summary>
	public static void Start(string dataPath, Action<string> fresh = null)
	{
		// A given fresh callback takes the place of both the engine reset and the resources path
		// setting, so it has to prepare the data folder itself.
		if (fresh != null) {
			fresh(dataPath);
		} else {
			EngineHost.Reset(dataPath);
			EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		}
		DORVARA.Server.GameServer.Start();
		// Scenes are registered before the first load by name.
		Scenes.RegisterAll();
		EngineHost.LoadScene("Loading");
		// Runs a tenth of a second (three frames) so the loading scene's scripts get their first
		// updates before any command is read.
		EngineHost.Step(3 * FrameTime);
	}

	public static void Quit()
	{
		PlayerPrefs.Save();
		DORVARA.Server.GameServer.Stop();
	}

	/// <summary>Runs one command line and returns what it prints.</summary>
	public static string Execute(string line)
	{
		// A command file may hold blank lines and lines starting with '#'; both print nothing.
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return "";
		// The command word ends at the first space and the rest is trimmed, so "click Menu.Play 3"
		// gives cmd "click" and rest "Menu.Play 3".
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		try {
			switch (cmd) {
			case "wait":
				// The invariant culture makes "0.5" parse the same under any locale.
				EngineHost.Step(float.Parse(rest, CultureInfo.InvariantCulture), FrameTime);
				return "";
			case "tap":
				// "tap 100 200" first moves the pointer to (100, 200, 0); a bare "tap" presses
				// where the pointer last was. A lone number fails on the missing second value and
				// comes back as an error line.
				if (rest.Length > 0) {
					string[] xy = rest.Split(' ');
					EngineHost.SetMousePosition(new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f));
				}
				Press();
				Release();
				return "";
			// A later release finishes the touch and sends OnClick to the object picked when the
			// finger went down.
			case "hold":
				Press();
				return "";
			case "release":
				Release();
				return "";
			case "click":
				return Send(rest, true);
			case "native":
				return Send(rest, false);
			case "load":
				Application.LoadLevel(rest);
				EngineHost.Frame(FrameTime);
				return "";
			case "show":
				return Show();
			case "prefs":
				return Prefs();
			case "device":
				return Device();
			case "install":
				// The app id is added to the installed-apps list the game's scripts can check.
				DORVARA.AdSDK.AdSDK.InstalledApps.Add(rest);
				return "";
			case "player":
				string[] p = rest.Split(' ');
				// "player bob 120.5" adds a score of 120.5 for user bob under this game's bundle
				// id and rank name.
				DORVARA.Server.GameServer.AddScore(DORVARA.Config.GetBundleId(), ProjectConfig.RankName(), p[0], double.Parse(p[1], CultureInfo.InvariantCulture));
				return "";
			case "quit":
				Quit();
				return "";
			}
			return "error: unknown command '" + cmd + "' (wait N, tap [X Y], hold, release, click O.M [arg], native O.M [arg], load S, show, prefs, device, install AppId, player User Height, quit)";
		} catch (Exception e) {
			return "error: " + cmd + ": " + e.Message;
		}
	}

	// A touch lands on the open panel on top (the last created active object whose collider is on),
	// as NGUI's camera finds it: that is UICamera.hoveredObject while the finger is down, and it
	// gets OnClick on release. Off the panels the touch reaches the game.
	static void Press()
	{
		// When no live object has an enabled collider this is null, and the release then sends no
		// OnClick.
		UICamera.hoveredObject = EngineHost.LiveObjects().LastOrDefault(o => o.GetComponent<Collider>() != null && o.GetComponent<Collider>().enabled);
		EngineHost.Press("Fire1");
		EngineHost.Frame(FrameTime);
	}

	static void Release()
	{
		EngineHost.Release("Fire1");
		// The press frame may have closed the panel, so an object that is no longer active in the
		// hierarchy gets no OnClick.
		GameObject hit = UICamera.hoveredObject;
		if (hit != null && hit.activeInHierarchy)
			hit.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Frame(FrameTime);
		// Cleared only after the release frame, so scripts running in that frame still see the
		// touched object.
		UICamera.hoveredObject = null;
	}

	// click: an NGUI button's handler; native: UnitySendMessage from the phone (a string argument).
	static string Send(string rest, bool click)
	{
		// A dot at index 0 means an empty object name and is rejected like a missing dot. The
		// first dot splits the text: "Menu.SetCoins 5" gives object "Menu", method "SetCoins" and
		// argument "5".
		int dot = rest.IndexOf('.');
		if (dot < 1)
			return "error: expected Object.Method [argument]";
		string objName = rest.Substring(0, dot);
		int space = rest.IndexOf(' ', dot);
		string method = space < 0 ? rest.Substring(dot + 1) : rest.Substring(dot + 1, space - dot - 1);
		string arg = space < 0 ? null : rest.Substring(space + 1).Trim();
		GameObject go = Find(objName);
		if (go == null)
			return "error: no active object '" + objName + "'";
		if (!click) {
			// Phone messages always carry a string, so a missing argument is sent as "".
			go.SendMessage(method, arg ?? "");
			EngineHost.Frame(FrameTime);
			return "";
		}
		UIButton button = go.GetComponent<UIButton>();
		// A disabled button only reports it; no message is sent and no frame runs.
		if (button != null && !button.isEnabled)
			return "button '" + go.name + "' is disabled";
		object value = arg;
		// Uses the first component that declares the method and converts the argument to its one
		// parameter type. For example, "click Shop.Buy 3" against Buy(int) sends the int 3.
		// Otherwise the string, or null with no argument, is sent.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
			MethodInfo m = Method(mb.GetType(), method);
			if (m == null)
				continue;
			ParameterInfo[] ps = m.GetParameters();
			if (arg != null && ps.Length == 1 && ps[0].ParameterType != typeof(object))
				value = Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture);
			break;
		}
		// Set for the duration of the call so handlers that read UICamera.hoveredObject see the
		// clicked object.
		UICamera.hoveredObject = go;
		go.SendMessage(method, value);
		UICamera.hoveredObject = null;
		EngineHost.Frame(FrameTime);
		return "";
	}

	// By name or path (GameObject.Find), else the first active object with a script of that type.
	static GameObject Find(string name)
	{
		// The fallback compares only the short type name and searches only the engine's live
		// objects, in their order.
		GameObject go = GameObject.Find(name);
		if (go != null)
			return go;
		foreach (GameObject o in EngineHost.LiveObjects())
			foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>())
				if (mb.GetType().Name == name)
					return o;
		return null;
	}

	static MethodInfo Method(Type t, string name)
	{
		// Climbs from the component's own type up to, but not into, MonoBehaviour. Each level uses
		// DeclaredOnly, so private methods of base classes are found and the nearest declaration
		// wins.
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			if (m != null)
				return m;
		}
		return null;
	}

	static string Show()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		// Only parentless objects start a tree; ShowTree walks their children.
		foreach (GameObject go in EngineHost.LiveObjects())
			if (go.transform.parent == null)
				ShowTree(sb, go, 1);
		return sb.ToString().TrimEnd();
	}

	static void ShowTree(StringBuilder sb, GameObject go, int depth)
	{
		string what = "";
		UILabel label = go.GetComponent<UILabel>();
		// Newlines are escaped so each object stays on one output line.
		if (label != null && label.enabled)
			what += " \"" + label.text.Replace("\n", "\\n") + "\"";
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled)
			what += " [" + sprite.spriteName + "]" + (sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
		SpriteRenderer picture = go.GetComponent<SpriteRenderer>();
		if (picture != null && picture.enabled && picture.sprite != null)
			what += " <" + (picture.sprite.name.Length > 0 ? picture.sprite.name : "picture") + " " + picture.sprite.texture.width + "x" + picture.sprite.texture.height + ">";
		if (go.GetComponent<UIPanel>() != null)
			what += " (panel)";
		if (go.GetComponent<UIButton>() != null)
			what += go.GetComponent<UIButton>().isEnabled ? " (button)" : " (button, disabled)";
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null && audio.clip != null)
			what += " (music " + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + (audio.loop ? ", loop" : "") + (audio.mute ? ", muted" : "") + ")";
		// Roots are always listed, deeper objects only when they show something. An unlisted
		// object passes its own depth on, so its children indent one step below the nearest listed
		// ancestor.
		bool listed = depth == 1 || what.Length > 0;
		if (listed)
			sb.Append(new string(' ', 2 * depth)).Append(go.name).Append(what).Append('\n');
		for (int i = 0; i < go.transform.childCount; i++) {
			GameObject child = go.transform.GetChild(i).gameObject;
			// Children with activeSelf false are skipped with their whole subtree, so closed
			// panels do not appear.
			if (child.activeSelf)
				ShowTree(sb, child, listed ? depth + 1 : depth);
		}
	}

	static string Prefs()
	{
		Dictionary<string, object> values = PlayerPrefs.HostValues();
		StringBuilder plain = new StringBuilder("UserDefaults (PlayerPrefs):\n");
		StringBuilder obscured = new StringBuilder("ObscuredUserDefaults:\n");
		// Ordinal sorting keeps the listing the same from run to run.
		foreach (string key in values.Keys.OrderBy(k => k, StringComparer.Ordinal)) {
			string v = Convert.ToString(values[key], CultureInfo.InvariantCulture);
			if (key.StartsWith(ObscuredPrefix))
				obscured.Append("  ").Append(key.Substring(ObscuredPrefix.Length)).Append(" = ").Append(v).Append('\n');
			else
				plain.Append("  ").Append(key).Append(" = ").Append(v).Append('\n');
		}
		// Plain values come first, then obscured ones; each group keeps its heading even when it
		// is empty.
		return (plain.ToString() + obscured).TrimEnd();
	}

	static string Device()
	{
		StringBuilder sb = new StringBuilder("phone calls: " + AndroidJavaClass.Calls.Count + "\n");
		foreach (AndroidJavaCall call in AndroidJavaClass.Calls)
			sb.Append("  ").Append(call).Append('\n');
		sb.Append("opened URLs: " + Application.OpenedURLs.Count + "\n");
		foreach (string url in Application.OpenedURLs)
			sb.Append("  ").Append(url).Append('\n');
		sb.Append("sounds played: " + NGUITools.playedClips.Count);
		return sb.ToString();
	}
}
