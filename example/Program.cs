// The host's start: `Example [dataFolder] [commandFile]`. Starts the game from its first scene and
// reads commands (see Host) from the file or standard input until `quit` or the end of input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dorvara");
		TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
		bool echo = args.Length > 1 || Console.IsInputRedirected;
		Host.Start(dataPath);
		string line;
		while ((line = input.ReadLine()) != null) {
			if (echo && line.Trim().Length > 0)
				Console.WriteLine("> " + line.Trim());
			string output = Host.Execute(line);
			if (output.Length > 0)
				Console.WriteLine(output);
			if (line.Trim() == "quit" || EngineHost.QuitRequested)
				break;
		}
		if (line == null || line.Trim() != "quit")
			Host.Quit();
		if (EngineHost.Exceptions.Count > 0)
			Console.WriteLine("script exceptions: " + EngineHost.Exceptions.Count);
		return 0;
	}
}
