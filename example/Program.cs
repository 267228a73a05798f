// The host: starts the engine stand-in and the game's server stand-in, then runs the game.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dorvara");
		EngineHost.Reset(dataPath);
		EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		DORVARA.Server.GameServer.Start();
		EngineHost.Step(1f);
		DORVARA.Server.GameServer.Stop();
		return EngineHost.Exceptions.Count == 0 ? 0 : 1;
	}
}
