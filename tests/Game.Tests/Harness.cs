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

	/// <summary>The statics go back as Unity's domain reload puts them; the PlayerPrefs file stays.</summary>
	public static void Restart()
	{
		Engine.Reload(typeof(CatScript).Assembly, typeof(FB).Assembly);
		UnityEngine.Random.InitState(1);
	}
}
