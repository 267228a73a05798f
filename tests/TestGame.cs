// Starts each test on a fresh engine and a fresh game: a new data folder, and the game's static
// state (singletons, caches) back to what a newly started program has.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	static readonly Assembly game = typeof(GlobalGameManager).Assembly;

	/// <summary>A new, empty data folder.</summary>
	public static string NewDataPath()
	{
		string path = Path.Combine(Path.GetTempPath(), "dorvara-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>The engine reset on the data folder (a new one when none is given), then the game's
	/// statics reset as at a program start.</summary>
	public static string Fresh(string dataPath = null)
	{
		dataPath = dataPath ?? NewDataPath();
		EngineHost.Reset(dataPath);
		EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		Type[] types = game.GetTypes();
		foreach (Type t in types) {
			if (t.IsGenericTypeDefinition)
				continue;
			foreach (FieldInfo f in t.GetFields(statics))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		// The runtime runs a type initializer once; TypeInitializer.Invoke is ignored after that,
		// so the initializers are called directly.
		foreach (Type t in types)
			if (!t.IsGenericTypeDefinition && t.TypeInitializer != null)
				RunInitializer(t);
		return dataPath;
	}

	static void RunInitializer(Type t)
	{
		DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t, true);
		ILGenerator il = init.GetILGenerator();
		il.Emit(OpCodes.Call, t.TypeInitializer);
		il.Emit(OpCodes.Ret);
		((Action)init.CreateDelegate(typeof(Action)))();
	}
}
