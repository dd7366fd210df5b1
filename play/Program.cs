// The play program: does the engine's part for a player. It registers the game's two scenes,
// loads level 0 and reads commands, one a line, from standard input (see README.md); the game's
// Debug.Log lines show as they happen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

class Program
{
	/// <summary>
	/// Random is seeded with 0 so every run draws the same values; level 0 is loaded and stepped
	/// once before the first command is read.
	/// </summary>
	static void Main()
	{
		UnityEngine.Random.InitState(0);
		Engine.RegisterScene(0, Scenes.Login);
		Engine.RegisterScene(1, Scenes.Game);
		Engine.LoadLevel(0);
		Engine.Step();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Only the command word is split off, and the rest stays whole: "click Start Btn"
			// gives "click" and "Start Btn"; the argument is trimmed again below.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "key": Input.PressKey(Key(arg)); Engine.Step(); break;
				case "hold": Input.HoldKey(Key(arg)); Engine.Step(); break;
				case "release": Input.ReleaseKey(Key(arg)); Engine.Step(); break;
				case "swipe": Swipe(arg); break;
				case "click":
					// Click returns false when no button matched; the game is stepped either way.
					if (!Engine.Click(arg))
						Console.WriteLine("no button to click: " + arg);
					Engine.Step();
					break;
				case "background": Engine.Background(); Engine.Step(); break;
				// The seconds are parsed with the invariant culture, so "0.5" reads the same in
				// any locale; Run is called instead of Step.
				case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "look": Look(); break;
				case "quit": return;
				default:
					Console.WriteLine("commands: key|hold|release NAME, swipe left|right|up|down, click NAME, background, wait SECONDS, look, quit");
					break;
			}
			// After every command, each URL the game opened is printed and the list is cleared so
			// each URL shows once; a quit request ends the program just as the quit command does.
			foreach (string url in Application.openedURLs)
				Console.WriteLine("Application.OpenURL " + url);
			Application.openedURLs.Clear();
			if (Application.quitRequested)
			{
				Console.WriteLine("Application.Quit");
				return;
			}
		}
	}

	/// <summary>
	/// The name is matched case-insensitively, so "space" finds KeyCode.Space; a name that is no
	/// KeyCode throws out of Main.
	/// </summary>
	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

	/// <summary>A finger down at the middle of the screen, then up 300 pixels away, a frame later.</summary>
	static void Swipe(string direction)
	{
		Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
		// Any word other than left, right or up, a misspelling included, swipes down.
		Vector2 by = direction == "left" ? new Vector2(-300, 0) : direction == "right" ? new Vector2(300, 0)
			: direction == "up" ? new Vector2(0, 300) : new Vector2(0, -300);
		Input.QueueTouches(new Touch { phase = TouchPhase.Began, position = from });
		Input.QueueTouches(new Touch { phase = TouchPhase.Ended, position = from + by });
		Engine.Step();
		Engine.Step();
	}

	/// <summary>Enabled, active, not faded out by a CanvasGroup, and on the screen.</summary>
	static bool Shown(Graphic g)
	{
		float alpha = 1;
		for (Transform t = g.transform; t != null; t = t.parent)
			alpha *= t.GetComponent<CanvasGroup>()?.alpha ?? 1;
		Vector3 p = g.transform.position;
		// The transform's position is compared in screen pixels, edges included: under the centred
		// canvas of a 1280-wide screen, a back button at local x -500 lands at x 140.
		return g.enabled && alpha > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static void Look()
	{
		Console.WriteLine($"screen: {GameStats.CurrentScreen}, time {Time.time:F2} s, timeScale {Time.timeScale}");
		Graphic[] shown = UnityEngine.Object.FindObjectsOfType(typeof(Graphic)).Cast<Graphic>().Where(Shown).ToArray();
		Console.WriteLine("texts: " + string.Join(" | ", shown.OfType<Text>().Where(t => t.text != "").Select(t => t.name + " \"" + t.text + "\"")));
		// A RawImage's texture is named only when its name differs from the object's, so the
		// volume button shows as "VolumeBtn [VolumeOn]".
		Console.WriteLine("images: " + string.Join(", ", shown.Where(g => !(g is Text)).Select(g => g.name + (g is RawImage i && i.texture != null && i.texture.name != i.name ? " [" + i.texture.name + "]" : ""))));
		if (GameStats.Audio != null)
		{
			// Index 0 is read as the music and index 1 as the effects, in the order of the two
			// AudioSources the Audio object is created with.
			AudioSource[] sources = GameStats.Audio.GetComponents<AudioSource>();
			Console.WriteLine($"music: {sources[0].clip?.name} at volume {sources[0].volume}{(sources[0].mute ? ", muted" : "")}; last effect: {sources[1].clip?.name ?? "none"}{(sources[1].mute ? ", muted" : "")}");
		}
		CatScript cat = GameStats.Cat;
		if (cat != null)
		{
			// The checks run in this order, so a dead cat reads "dead" whatever its other flags
			// are.
			string state = !cat.IsAlive ? "dead" : !CatScript.isGameStarted ? "asleep" : !CatScript.isStarted ? "waking" : cat.isGLiding ? "sliding"
				: cat.GetComponent<CharacterController>().isGrounded ? "running" : "in the air";
			Console.WriteLine($"cat: lane {cat.currentTrackIndex}, {state}, at {cat.transform.position}, {(GameStats.CamScript.IsSideView ? "side" : "perspective")} view");
			MouseRunnerScript mouse = UnityEngine.Object.FindObjectsOfType(typeof(MouseRunnerScript)).Cast<MouseRunnerScript>()
				.OrderBy(m => Vector3.Distance(m.transform.position, cat.transform.position)).FirstOrDefault();
			if (mouse != null)
				Console.WriteLine($"nearest mouse: {Vector3.Distance(mouse.transform.position, cat.transform.position):F1} units away, lane {mouse.currentTrackIndex}");
			if (GameStats.DeathPose.Poses[0].GetComponent<Renderer>().enabled)
				Console.WriteLine("caught-mouse pose shown");
		}
	}
}
