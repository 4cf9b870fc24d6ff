using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through Play's host, each run with a settings folder of its own.</summary>
static class Game
{
	public static Host New(string platform = "PC", string server = null, string data = null)
	{
		return new Host(platform, server, data ?? Path.Combine(Path.GetTempPath(), "climber-tests", Guid.NewGuid().ToString("N")));
	}

	/// <summary>Runs the game until the condition holds, for five seconds at the most.</summary>
	public static void Until(this Host host, Func<bool> done)
	{
		for (int i = 0; i < 50 && !done(); i++) host.Wait(0.1f);
	}

	/// <summary>Skips both logos and the title; in the Gamestick build, until the platform gave a session.</summary>
	public static Host AtMainMenu(string platform = "PC", string server = null, string data = null)
	{
		Host host = New(platform, server, data);
		host.Run("key space", "wait 0.2", "key space", "wait 0.2", "key a");
		if (platform == "Gamestick") host.Until(() => host.GM.GameStickObject.SessionID != "");
		return host;
	}

	/// <summary>A single player climb in the mode that many steps right of the first, just launched.</summary>
	public static Host Climbing(int mode = 0, Host host = null)
	{
		host = host ?? AtMainMenu();
		host.Run("click main_menu_btn/single");
		for (int i = 0; i < mode; i++) host.Run("click SinglePanel/right");
		host.Run("click SinglePanel/start", "wait 0.1", "button Fire1", "wait 2");
		return host;
	}

	/// <summary>Two players climbing in the multi player mode with that index, just launched.</summary>
	public static Host TwoPlayers(int mode)
	{
		Host host = AtMainMenu();
		host.Run("joysticks 2", "click main_menu_btn/multi");
		for (int i = 0; i < mode; i++) host.Run("click MultiPanel/right");
		host.Run("click MultiPanel/start", "wait 0.1", "button Fire1", "button p2_Fire1", "wait 2");
		return host;
	}

	/// <summary>Player P gathers that many batteries, one a frame.</summary>
	public static void Pickups(Host host, int count, int player = 1)
	{
		for (int i = 0; i < count; i++) host.Run("trigger magnetPickup " + player);
	}

	public static string[] Panels(this Host host)
	{
		return host.Screen().Split('\n').Where(l => l.StartsWith("panel ")).Select(l => l.Substring(6)).ToArray();
	}

	/// <summary>What the screen shows, once no script has thrown.</summary>
	public static string Screen(this Host host)
	{
		Assert.Empty(Engine.Errors);
		return host.Show();
	}

	public static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
}
