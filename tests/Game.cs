using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene and empty PlayerPrefs, and the game's requests go to a
/// ranking server stand-in of the test run's own. A script's exception fails the test.
/// </summary>
public abstract class Game : IDisposable
{
	protected readonly RankingServer server = new RankingServer(0);

	protected Game()
	{
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
		AdventureInfo.LevelThatWantsNextToBeLaunched = "";
		EngineHost.quit = false;
		lock (EngineHost.log) EngineHost.log.Clear();
		EngineHost.errors.Clear();
		UseServer(server.Port);
	}

	public void Dispose()
	{
		Assert.Empty(EngineHost.errors);
	}

	protected static void UseServer(int port)
	{
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	protected static int ClosedPort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	protected static void Load(string scene)
	{
		Program.Start(scene);
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.Frame();
	}

	/// <summary>Clicks in one frame, then runs one more so that the screen shows what followed.</summary>
	protected static void Click(string text)
	{
		EngineHost.click = text;
		EngineHost.Frame();
		Assert.True(EngineHost.click == null, "nothing to click: " + text);
		EngineHost.Frame();
	}

	protected static void Type(string text)
	{
		EngineHost.text = text;
		Frames(2);
	}

	protected static void Key(KeyCode key, int frames = 1)
	{
		EngineHost.Key(key, frames);
	}

	protected static List<string> Screen { get { return EngineHost.screen; } }

	protected static GameObject Find(string name)
	{
		return EngineHost.Find(name);
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	protected static bool Logged(string line)
	{
		lock (EngineHost.log) return EngineHost.log.Contains(line);
	}

	/// <summary>Runs frames while real time passes until the condition holds (for the server's answers).</summary>
	protected static void WaitFor(Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(clock.Elapsed.TotalSeconds < 15, "timed out");
			EngineHost.Frame();
			Thread.Sleep(10);
		}
	}

	/// <summary>Flies the player: a flap whenever it falls below the height.</summary>
	protected static void Fly(int frames, float height = 10)
	{
		Transform player = Find("Player").transform;
		for (int i = 0; i < frames; i++)
		{
			if (player.position.y < height && player.rigidbody.velocity.y < 0) Key(KeyCode.Space);
			else EngineHost.Frame();
		}
	}

	/// <summary>The sections spawned so far, in order.</summary>
	protected static List<GameObject> Sections()
	{
		return EngineHost.objects.FindAll(o => o.name.EndsWith("Section(Clone)") || o.name == "Nest(Clone)");
	}
}
