using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene as the host does, with prefs already saved on the device, and plays commands; returns what was logged.
static class Play
{
	public static string Scene(string scene, string commands, params (string key, int value)[] prefs)
	{
		Runner.Start(scene, null);
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		return More(commands);
	}

	public static string More(string commands)
	{
		int n = Engine.Logs.Count;
		Runner.Run(commands);
		return string.Join("\n", Engine.Logs.Skip(n));
	}
}
