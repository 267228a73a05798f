// Part of the stand-in for the Unity engine: Resources.Load over the project's Resources folder
// (EngineHost.ResourcesPath), and TextAsset.
//
// A prefab is a file "<path>.prefab.json": one node per game object,
//   { "name": "Cat", "tag": "Cat", "layer": 0, "active": true,
//     "position": [x, y, z], "euler": [x, y, z], "scale": [x, y, z],      (all local)
//     "components": [ { "type": "BoxCollider2D", "enabled": true, "fields": { "size": [1, 1] } },
//                     { "type": "Animator", "events": [ { "on": "IsReadyJump", "delay": 0.5,
//                                                         "method": "AnimationEvent_Ready" } ] } ],
//     "children": [ { ...node... } ] }
// Component types are found by name (or full name) in the loaded assemblies. Field values (public
// or [SerializeField] fields, or writable properties): numbers, strings, booleans, enums by name,
// [x, y(, z(, w))] for vectors, colours ([r, g, b(, a)]) and rects, arrays for arrays and lists,
// objects for serializable classes, [[time, value(, in, out)], ...] for an AnimationCurve,
// "#Child/Grandchild" for a game object of the prefab ("#" is its root), "#Path:TypeName" for a
// component on it, "res:path" for another resource, and for a picture or sound an object
// { "name": ..., "width": ..., "height": ..., "pixelsPerUnit": 100, "pivot": [0.5, 0.5],
//   "length": 2 } making a blank one of that size.
//
// The loaded prefab is an inactive template (its scripts never run) that Instantiate copies. A
// picture, sound or text asked for and not there comes back as a blank placeholder named after the
// path; a missing prefab comes back null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		public TextAsset()
		{
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes ?? new byte[0];
		}

		public string text {
			get {
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public byte[] bytes {
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		// Placeholder pictures are this many pixels square (one world unit at 100 pixels a unit).
		internal const int PlaceholderSize = 100;

		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void Reset()
		{
			s_Cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			// An untyped load tries a prefab, then text, then an image, and never returns a sound,
			// whereas Unity returns an audio asset here too.
			if (type == typeof(Object)) {
				Object found = LoadPrefab(path);
				if (found != null)
					return found;
				if (FindFile(path, TextExtensions) != null)
					return LoadText(path);
				if (FindFile(path, ImageExtensions) != null)
					return LoadTexture(path);
				return null;
			}
			if (type == typeof(GameObject))
				return LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = LoadPrefab(path);
				return go == null ? null : go.GetComponent(type);
			}
			// This never reads a file. Each path gives a blank clip of AudioClip.PlaceholderLength
			// named after the path, cached by path. Unity instead loads the sound asset and gives
			// null when there is none.
			if (type == typeof(AudioClip))
				return Cached("clip:" + path, () => AudioClip.CreateBlank(LastPart(path), AudioClip.PlaceholderLength));
			if (type == typeof(Texture2D) || type == typeof(Texture))
				return LoadTexture(path);
			if (type == typeof(Sprite))
				return Cached("sprite:" + path, () => {
					Texture2D tex = LoadTexture(path);
					Sprite s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
					s.name = LastPart(path);
					return s;
				});
			if (type == typeof(TextAsset))
				return LoadText(path);
			return null;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
				result[i] = (T)all[i];
			return result;
		}

		// The prefabs and texts in the folder (and its subfolders) that are of the type.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			// Pictures and sounds in the folder are never returned here, even when they match the
			// type, whereas Unity's LoadAll includes them.
			List<Object> list = new List<Object>();
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root))
				return list.ToArray();
			string dir = Path.Combine(root, (path ?? "").Trim('/'));
			if (!Directory.Exists(dir))
				return list.ToArray();
			List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files) {
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				string asset;
				if (rel.EndsWith(".prefab.json", StringComparison.Ordinal))
					asset = rel.Substring(0, rel.Length - ".prefab.json".Length);
				else if (Array.IndexOf(TextExtensions, Path.GetExtension(rel).ToLowerInvariant()) >= 0 && systemTypeInstance != typeof(GameObject))
					asset = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
				else
					continue;
				Object o = rel.EndsWith(".prefab.json", StringComparison.Ordinal) ? Load(asset, typeof(GameObject)) : LoadText(asset);
				if (o != null && systemTypeInstance.IsInstanceOfType(o))
					list.Add(o);
				else if (o is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) {
					Component c = ((GameObject)o).GetComponent(systemTypeInstance);
					if (c != null)
						list.Add(c);
				}
			}
			return list.ToArray();
		}

		static string LastPart(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		static T Cached<T>(string key, Func<T> make) where T : Object
		{
			Object o;
			if (s_Cache.TryGetValue(key, out o) && o)
				return (T)o;
			T made = make();
			s_Cache[key] = made;
			return made;
		}

		static string FindFile(string path, string[] extensions)
		{
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root))
				return null;
			foreach (string ext in extensions) {
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
					return file;
			}
			return null;
		}

		static TextAsset LoadText(string path)
		{
			return Cached("text:" + path, () => {
				string file = FindFile(path, TextExtensions);
				return new TextAsset(LastPart(path), file == null ? new byte[0] : File.ReadAllBytes(file));
			});
		}

		static Texture2D LoadTexture(string path)
		{
			return Cached("texture:" + path, () => {
				string file = FindFile(path, ImageExtensions);
				Texture2D tex = Texture2D.Blank(LastPart(path), PlaceholderSize, PlaceholderSize);
				if (file != null)
					tex.LoadImage(File.ReadAllBytes(file));
				return tex;
			});
		}

		static GameObject LoadPrefab(string path)
		{
			Object o;
			if (s_Cache.TryGetValue("prefab:" + path, out o) && o)
				return (GameObject)o;
			string file = FindFile(path, new[] { ".prefab.json" });
			if (file == null)
				return null;
			try {
				return PrefabReader.Read(File.ReadAllText(file), LastPart(path), go => s_Cache["prefab:" + path] = go);
			} catch (Exception e) {
				s_Cache.Remove("prefab:" + path);
				Debug.LogError("Resources.Load: cannot read prefab " + path + ": " + e.Message);
				return null;
			}
		}
	}

	// Builds a template hierarchy from the prefab JSON (see Resources).
	internal static class PrefabReader
	{
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		sealed class Pending
		{
			public object target;
			public JsonElement fields;
		}

		internal static GameObject Read(string json, string defaultName, Action<GameObject> made)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(json, options)) {
				JsonElement node = doc.RootElement;
				GameObject root = new GameObject(Str(node, "name") ?? defaultName);
				EngineHost.MakeTemplate(root);
				made(root);
				List<Pending> pending = new List<Pending>();
				Build(node, root, pending);
				foreach (Pending p in pending)
					SetFields(p.target, p.fields, root);
				return root;
			}
		}

		static string Str(JsonElement node, string name)
		{
			JsonElement e;
			return node.ValueKind == JsonValueKind.Object && node.TryGetProperty(name, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;
		}

		static void Build(JsonElement node, GameObject go, List<Pending> pending)
		{
			JsonElement e;
			string tag = Str(node, "tag");
			if (tag != null)
				go.tag = tag;
			if (node.TryGetProperty("layer", out e))
				go.layer = e.GetInt32();
			Transform t = go.transform;
			if (node.TryGetProperty("position", out e))
				t.localPosition = (Vector3)Convert(e, typeof(Vector3), null);
			if (node.TryGetProperty("euler", out e))
				t.localRotation = Quaternion.Euler((Vector3)Convert(e, typeof(Vector3), null));
			if (node.TryGetProperty("scale", out e))
				t.localScale = (Vector3)Convert(e, typeof(Vector3), null);
			if (node.TryGetProperty("active", out e) && e.ValueKind == JsonValueKind.False)
				go.SetActive(false);
			if (node.TryGetProperty("children", out e)) {
				foreach (JsonElement childNode in e.EnumerateArray()) {
					GameObject child = new GameObject(Str(childNode, "name") ?? "GameObject", false);
					child.transform.SetParent(t, false);
					Build(childNode, child, pending);
				}
			}
			if (node.TryGetProperty("components", out e)) {
				foreach (JsonElement entry in e.EnumerateArray()) {
					string typeName = Str(entry, "type");
					Type type = FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
						throw new InvalidDataException("no component type " + typeName);
					Component c = type == typeof(Transform) ? t : go.AddComponent(type);
					JsonElement v;
					if (entry.TryGetProperty("enabled", out v) && c is Behaviour)
						((Behaviour)c).enabled = v.GetBoolean();
					if (entry.TryGetProperty("events", out v) && c is Animator) {
						foreach (JsonElement ev in v.EnumerateArray())
							((Animator)c).AddEvent(Str(ev, "on"), ev.GetProperty("delay").GetSingle(), Str(ev, "method"));
					}
					if (entry.TryGetProperty("fields", out v))
						pending.Add(new Pending { target = c, fields = v });
				}
				// Unity always gives a particle system its renderer.
				if (go.GetComponent<ParticleSystem>() != null && go.GetComponent<ParticleSystemRenderer>() == null)
					go.AddComponent<ParticleSystemRenderer>();
			}
		}

		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Type found;
			if (s_Types.TryGetValue(name, out found))
				return found;
			Type byShortName = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name, false);
				if (t != null) {
					found = t;
					break;
				}
				if (byShortName != null || a.IsDynamic)
					continue;
				Type[] types;
				try {
					types = a.GetTypes();
				} catch (ReflectionTypeLoadException ex) {
					types = ex.Types;
				}
				foreach (Type candidate in types)
					if (candidate != null && candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) {
						byShortName = candidate;
						break;
					}
			}
			found = found ?? byShortName;
			if (found != null)
				s_Types[name] = found;
			return found;
		}

		static void SetFields(object target, JsonElement fields, GameObject root)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject()) {
				FieldInfo f = FindField(type, p.Name);
				if (f != null) {
					f.SetValue(target, Convert(p.Value, f.FieldType, root));
					continue;
				}
				PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (prop != null && prop.CanWrite) {
					prop.SetValue(target, Convert(p.Value, prop.PropertyType, root), null);
					continue;
				}
				throw new InvalidDataException("no field " + p.Name + " in " + type.Name);
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				FieldInfo f = t.GetField(name, InstanceMembers | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly))
					return f;
			}
			return null;
		}

		static float[] Numbers(JsonElement e)
		{
			List<float> list = new List<float>();
			foreach (JsonElement n in e.EnumerateArray())
				list.Add(n.GetSingle());
			return list.ToArray();
		}

		static float At(float[] a, int i, float fallback)
		{
			return i < a.Length ? a[i] : fallback;
		}

		internal static object Convert(JsonElement e, Type type, GameObject root)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (e.ValueKind == JsonValueKind.String) {
				string s = e.GetString();
				if (s.StartsWith("#", StringComparison.Ordinal) && root != null && typeof(Object).IsAssignableFrom(type))
					return Reference(s.Substring(1), type, root);
				if (s.StartsWith("res:", StringComparison.Ordinal) && typeof(Object).IsAssignableFrom(type))
					return Resources.Load(s.Substring(4), type == typeof(Object) ? typeof(Object) : type);
				if (type.IsEnum)
					return Enum.Parse(type, s);
				if (type == typeof(string) || type == typeof(object))
					return s;
				return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
			}
			if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
				return e.GetBoolean();
			if (e.ValueKind == JsonValueKind.Number) {
				if (type.IsEnum)
					return Enum.ToObject(type, e.GetInt64());
				if (type == typeof(object))
					return e.GetDouble();
				return System.Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (e.ValueKind == JsonValueKind.Array) {
				if (type == typeof(Vector2)) {
					float[] n = Numbers(e);
					return new Vector2(At(n, 0, 0f), At(n, 1, 0f));
				}
				if (type == typeof(Vector3)) {
					float[] n = Numbers(e);
					return new Vector3(At(n, 0, 0f), At(n, 1, 0f), At(n, 2, 0f));
				}
				if (type == typeof(Vector4)) {
					float[] n = Numbers(e);
					return new Vector4(At(n, 0, 0f), At(n, 1, 0f), At(n, 2, 0f), At(n, 3, 0f));
				}
				if (type == typeof(Quaternion)) {
					float[] n = Numbers(e);
					return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(At(n, 0, 0f), At(n, 1, 0f), At(n, 2, 0f));
				}
				if (type == typeof(Color)) {
					float[] n = Numbers(e);
					return new Color(At(n, 0, 0f), At(n, 1, 0f), At(n, 2, 0f), At(n, 3, 1f));
				}
				if (type == typeof(Color32)) {
					float[] n = Numbers(e);
					return new Color32((byte)At(n, 0, 0f), (byte)At(n, 1, 0f), (byte)At(n, 2, 0f), (byte)At(n, 3, 255f));
				}
				if (type == typeof(Rect)) {
					float[] n = Numbers(e);
					return new Rect(At(n, 0, 0f), At(n, 1, 0f), At(n, 2, 0f), At(n, 3, 0f));
				}
				if (type == typeof(AnimationCurve)) {
					List<Keyframe> keys = new List<Keyframe>();
					foreach (JsonElement k in e.EnumerateArray()) {
						float[] n = Numbers(k);
						keys.Add(new Keyframe(At(n, 0, 0f), At(n, 1, 0f), At(n, 2, 0f), At(n, 3, 0f)));
					}
					return new AnimationCurve(keys.ToArray());
				}
				if (type.IsArray) {
					Type element = type.GetElementType();
					Array a = Array.CreateInstance(element, e.GetArrayLength());
					int i = 0;
					foreach (JsonElement item in e.EnumerateArray())
						a.SetValue(Convert(item, element, root), i++);
					return a;
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
					Type element = type.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(type);
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Convert(item, element, root));
					return list;
				}
				throw new InvalidDataException("cannot read an array as " + type.Name);
			}
			// An object: a blank picture or sound of a given size, or a serializable class.
			if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture)) {
				string name = Str(e, "name") ?? "";
				JsonElement v;
				int w = e.TryGetProperty("width", out v) ? v.GetInt32() : Resources.PlaceholderSize;
				int h = e.TryGetProperty("height", out v) ? v.GetInt32() : Resources.PlaceholderSize;
				Texture2D tex = Texture2D.Blank(name, w, h);
				if (type != typeof(Sprite))
					return tex;
				float ppu = e.TryGetProperty("pixelsPerUnit", out v) ? v.GetSingle() : 100f;
				Vector2 pivot = e.TryGetProperty("pivot", out v) ? (Vector2)Convert(v, typeof(Vector2), null) : new Vector2(0.5f, 0.5f);
				Sprite s = Sprite.Create(tex, new Rect(0f, 0f, w, h), pivot, ppu);
				s.name = name;
				return s;
			}
			if (type == typeof(AudioClip)) {
				JsonElement v;
				return AudioClip.CreateBlank(Str(e, "name") ?? "", e.TryGetProperty("length", out v) ? v.GetSingle() : AudioClip.PlaceholderLength);
			}
			if (type.IsClass && !typeof(Object).IsAssignableFrom(type) || type.IsValueType) {
				object o = Activator.CreateInstance(type, true);
				SetFields(o, e, root);
				return o;
			}
			throw new InvalidDataException("cannot read an object as " + type.Name);
		}

		// "Child/Grandchild[:TypeName]" from the prefab's root ("" is the root).
		static Object Reference(string spec, Type type, GameObject root)
		{
			string typeName = null;
			int colon = spec.LastIndexOf(':');
			if (colon >= 0) {
				typeName = spec.Substring(colon + 1);
				spec = spec.Substring(0, colon);
			}
			Transform t = root.transform;
			foreach (string part in spec.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)) {
				Transform next = null;
				for (int i = 0; i < t.childCount; i++)
					if (t.GetChild(i).gameObject.name == part) {
						next = t.GetChild(i);
						break;
					}
				if (next == null)
					throw new InvalidDataException("no object " + spec + " in the prefab");
				t = next;
			}
			GameObject go = t.gameObject;
			if (typeName != null) {
				Type ct = FindType(typeName);
				Component c = ct == null ? null : go.GetComponent(ct);
				if (c == null)
					throw new InvalidDataException("no " + typeName + " on " + spec);
				return c;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
				return go;
			if (typeof(Component).IsAssignableFrom(type)) {
				Component c = go.GetComponent(type);
				if (c == null)
					throw new InvalidDataException("no " + type.Name + " on " + spec);
				return c;
			}
			throw new InvalidDataException("cannot point a " + type.Name + " at " + spec);
		}
	}
}
