using System;
using System.IO;
using UnityEngine;

// Drives the game as the player does: its start and its commands, with saved prefs in a temp file
// and the remote config of a test's choosing.
public abstract class Play : IDisposable
{
	private static readonly string dir = Path.Combine(Path.GetTempPath(), "snake-tests-" + Environment.ProcessId);
	protected readonly string prefsPath = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".json");
	private readonly TextWriter console = Console.Out;
	private StringWriter output = new StringWriter();

	protected Play()
	{
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		Environment.SetEnvironmentVariable("EZ_REMOTE_CONFIG", null);
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "English");
		Console.SetOut(output);
	}

	// a remote config for the next start: the default one with these JSON members changed
	protected void Config(string members)
	{
		string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".config.json");
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "remote-config.json")).TrimEnd().TrimEnd('}');
		File.WriteAllText(path, json + ", " + members + "}");
		Environment.SetEnvironmentVariable("EZ_REMOTE_CONFIG", path);
	}

	// starts the player at scene (a later start is a new launch with the same saved prefs)
	protected string Start(string scene = "Splash")
	{
		Program.Start(scene);
		return Do("wait 1");
	}

	// runs player commands; returns what was printed meanwhile
	protected string Do(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (var line in lines) {
			Program.Run(line);
		}
		return output.ToString();
	}

	protected GameObject Find(string path)
	{
		return Program.Find(path);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Application.platform = RuntimePlatform.WindowsPlayer;
		Environment.SetEnvironmentVariable("EZ_REMOTE_CONFIG", null);
		File.Delete(prefsPath);
	}
}
