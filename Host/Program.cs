// The host's start: options, then the player's commands from standard input, one a line, while
// frames run at 30 a second. PlayerPrefs are written to their file when the game quits.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string platform = "googleplay", prefs = "PlayerPrefs.json", server = "server";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform") platform = args[i + 1];
			else if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--server") server = args[i + 1];
		}
		if (args.Length % 2 != 0 || Array.IndexOf(GameHost.platforms, platform) < 0)
		{
			Console.WriteLine("options: --platform " + string.Join("|", GameHost.platforms) + " --prefs FILE --server FOLDER");
			return 2;
		}
		var host = new GameHost(platform, prefs, server) { realTime = true };
		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (!Engine.quit && !lines.IsCompleted)
		{
			string line;
			if (lines.TryTake(out line)) Console.Write(host.Do(line));
			else host.Frame();
		}
		PlayerPrefs.Save();
		host.server.Stop();
		return 0;
	}
}
