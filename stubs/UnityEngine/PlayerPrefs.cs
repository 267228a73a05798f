// Part of the stand-in for the Unity engine: PlayerPrefs, kept in memory, written by Save() to
// playerprefs.json under Application.persistentDataPath and read back when the engine starts
// (EngineModules.Reset), so saved values survive a restart of the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error)
		{
		}
	}

	public static class PlayerPrefs
	{
		internal const string FileName = "playerprefs.json";

		// Each value is an int, a float or a string, as it was set.
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();

		internal static string FilePath {
			get {
				string dir = Application.persistentDataPath;
				return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
			}
		}

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			s_Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			s_Values[key] = value ?? "";
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		// Not Unity's: a copy of the values in memory, for the host to show.
		public static Dictionary<string, object> HostValues()
		{
			return new Dictionary<string, object>(s_Values);
		}

		public static bool HasKey(string key)
		{
			return s_Values.ContainsKey(key);
		}

		// File: {"key": {"int": 3}, "key2": {"float": 1.5}, "key3": {"string": "x"}}
		public static void Save()
		{
			string path = FilePath;
			if (path == null)
				return;
			using (MemoryStream ms = new MemoryStream()) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true })) {
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> kv in s_Values) {
						w.WriteStartObject(kv.Key);
						if (kv.Value is int)
							w.WriteNumber("int", (int)kv.Value);
						else if (kv.Value is float)
							w.WriteString("float", ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
						else
							w.WriteString("string", (string)kv.Value);
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				string tmp = path + ".tmp";
				File.WriteAllBytes(tmp, ms.ToArray());
				File.Move(tmp, path, true);
			}
		}

		// Drops what is in memory and reads the saved file, if any.
		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			string path = FilePath;
			if (path == null || !File.Exists(path))
				return;
			try {
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
					foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
						JsonElement e;
						if (p.Value.TryGetProperty("int", out e))
							s_Values[p.Name] = e.GetInt32();
						else if (p.Value.TryGetProperty("float", out e))
							s_Values[p.Name] = float.Parse(e.GetString(), CultureInfo.InvariantCulture);
						else if (p.Value.TryGetProperty("string", out e))
							s_Values[p.Name] = e.GetString();
					}
				}
			} catch (Exception ex) {
				Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + ex.Message);
			}
		}
	}
}
