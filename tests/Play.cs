using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and its own PlayerPrefs file, with the example's scenes,
/// and plays through the example's commands as a player would.
/// </summary>
public abstract class Play : IDisposable
{
	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		Host.Reset();
		Host.JavaStatics.Clear();
		Application.platform = RuntimePlatform.WindowsPlayer;
		Plugins.NativeStore.ClearForTest();
		GamePageManager.sharedData.Clear();
		Scenes.Register();
	}

	public void Dispose()
	{
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS"));
	}

	/// <summary>Runs example commands, one a line.</summary>
	protected static void Run(string commands)
	{
		foreach (string line in commands.Split('\n'))
		{
			Program.Run(line);
		}
	}

	protected static GameObject Find(string nameOrPath)
	{
		return Host.Find(nameOrPath);
	}

	protected static bool Printed(string line)
	{
		return Host.Printed.Contains(line);
	}
}
