using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through Play's host, each run with a settings folder of its own.</summary>
static class Game
{
	public static Host New(string platform = "PC", string server = null)
	{
		string data = Path.Combine(Path.GetTempPath(), "climber-tests", Guid.NewGuid().ToString("N"));
		return new Host(platform, server, data);
	}

	/// <summary>Skips both logos and the title.</summary>
	public static Host AtMainMenu(string platform = "PC", string server = null)
	{
		Host host = New(platform, server);
		host.Run("key space", "wait 0.2", "key space", "wait 0.2", "key a");
		return host;
	}

	/// <summary>What the screen shows, once no script has thrown.</summary>
	public static string Screen(this Host host)
	{
		Assert.Empty(Engine.Errors);
		return host.Show();
	}

	public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
}
