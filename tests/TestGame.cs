using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game started by the host as the player starts it, in a folder of its own. Every static field
// of the game goes back to its first value first, as in a new process. PlayerPrefs may be set
// before Start; what the game prints is kept in log.
public sealed class TestGame : IDisposable
{
	public readonly string dir = Directory.CreateTempSubdirectory("game").FullName;
	public readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	public GameHost host;

	public TestGame()
	{
		Fresh();
		Console.SetOut(log);
		PlayerPrefs.Load(Path.Combine(dir, "prefs.json"));
	}

	public string ServerDir { get { return Path.Combine(dir, "server"); } }

	// Where the server stand-in keeps the file of an address that the code names; its folder is made.
	public string ServedFile(string url)
	{
		string path = Path.Combine(ServerDir, new Uri(url).AbsolutePath.TrimStart('/'));
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		return path;
	}

	static List<KeyValuePair<FieldInfo, object>> first;

	static void Fresh()
	{
		if (first == null)
		{
			var types = typeof(GameHost).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
			foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			first = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
		}
		foreach (var f in first) f.Key.SetValue(null, f.Value);
	}

	public GameHost Start(string platform = "googleplay")
	{
		PlayerPrefs.Save();
		host = new GameHost(platform, Path.Combine(dir, "prefs.json"), ServerDir);
		return host;
	}

	// The player quits and starts the game again: PlayerPrefs and the server's files stay.
	public GameHost Restart(string platform = "googleplay")
	{
		host.Do("quit");
		PlayerPrefs.Save();
		host.server.Stop();
		Fresh();
		return Start(platform);
	}

	// Runs the commands and gives back what they print.
	public string Do(params string[] commands)
	{
		return string.Concat(commands.Select(c => host.Do(c)));
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (host != null) host.server.Stop();
		Directory.Delete(dir, true);
	}
}
