using System;
using System.IO;
using UnityEngine;
using Xunit;

// One engine: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as Unity would, and presses, clicks and waits as a player does.
/// </summary>
static class Harness
{
	/// <summary>A fresh start with its own PlayerPrefs file, the given Facebook user and server.</summary>
	public static void Fresh(string fbUser = null, string server = null)
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
		Environment.SetEnvironmentVariable("FB_USER", fbUser);
		Environment.SetEnvironmentVariable("WWW_HOST", server);
		Restart();
	}

	/// <summary>A fresh start on the game scene, after its first frames.</summary>
	public static void Play()
	{
		Fresh();
		Load(1);
	}

	/// <summary>Loads a level, as the play program does, and runs its first frames.</summary>
	public static void Load(int level)
	{
		Engine.RegisterScene(0, Scenes.Login);
		Engine.RegisterScene(1, Scenes.Game);
		Engine.LoadLevel(level);
		Engine.Run(0.1f);
	}

	/// <summary>Start, then the intro: the cat runs after the mouse.</summary>
	public static void StartRun()
	{
		Click("StartBtn");
		Engine.Run(3);
		Assert.True(CatScript.isStarted);
	}

	public static void Press(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Step();
	}

	public static void Click(string name)
	{
		Assert.True(Engine.Click(name), "no button " + name);
		Engine.Step();
	}

	public static void Swipe(float x, float y)
	{
		Vector2 from = new Vector2(600, 300);
		Input.QueueTouches(new Touch { phase = TouchPhase.Began, position = from });
		Input.QueueTouches(new Touch { phase = TouchPhase.Ended, position = from + new Vector2(x, y) });
		Engine.Run(0.04f);
	}

	/// <summary>The game server's stand-in on a free loopback port; host is the WWW_HOST setting for it.</summary>
	public static GameServer Server(out string host)
	{
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer server = new GameServer(port);
		server.Start();
		host = "127.0.0.1:" + port;
		return server;
	}

	/// <summary>What the action writes to standard output, such as the game's Debug.Log lines.</summary>
	public static string Log(System.Action action)
	{
		StringWriter log = new StringWriter();
		TextWriter output = Console.Out;
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(output);
		}
		return log.ToString();
	}

	public static float Alpha(Component screen) => screen.GetComponent<CanvasGroup>().alpha;

	public static AudioSource Music => GameStats.Audio.GetComponents<AudioSource>()[0];

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	public static void Until(System.Func<bool> condition, float seconds = 10)
	{
		for (int i = 0; i < seconds / Engine.FrameTime && !condition(); i++)
			Engine.Step();
		Assert.True(condition());
	}

	/// <summary>The statics go back as Unity's domain reload puts them; the PlayerPrefs file stays.</summary>
	public static void Restart()
	{
		Engine.Reload(typeof(CatScript).Assembly, typeof(FB).Assembly);
		UnityEngine.Random.InitState(1);
	}
}
