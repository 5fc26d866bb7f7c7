using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as a player would: a separate process, commands on stdin, its own PLAYERPREFS file;
// or builds its RandomMap scene in this process for the rule tests.
static class HostRun
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	}

	public static string Play(string commands, string prefs = null)
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "host.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		info.Environment["PLAYERPREFS"] = prefs ?? NewPrefs();
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(commands);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	// Builds the RandomMap scene in this process, as the host does, and runs its first frame; the pool
	// starts empty, as in a new process.
	public static SystemControl RandomMap()
	{
		Pool.GetInstance().Clean();
		if (Environment.GetEnvironmentVariable("PLAYERPREFS") == null)
			Environment.SetEnvironmentVariable("PLAYERPREFS", NewPrefs());
		Engine.AddScene("RandomMap", () => Type.GetType("RandomMapScene, host").GetMethod("Build").Invoke(null, null));
		Engine.LoadScene("RandomMap");
		Engine.Frame();
		return SystemControl.Instance;
	}

	public const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	// Calls a script's method, or sets its field, whatever its visibility, as the engine does.
	public static void Call(object o, string method, params object[] args) { o.GetType().GetMethod(method, Members).Invoke(o, args); }
	public static void Set(object o, string field, object value) { o.GetType().GetField(field, Members).SetValue(o, value); }
}
