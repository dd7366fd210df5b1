/*
 * Tests that drive the game scene through the Harness and Engine helpers and check how the cat and
 * the computer runners react to track pieces: bubbles, mice, springs, jump and obstacle invokers,
 * obstacles and bridges. Each test first starts a run with Harness.Play and Harness.StartRun, and
 * looped tests repeat that pair for every case. A test then clones a piece from the platform
 * manager's prefab lists with Prefab and Ahead, or builds one by hand, and Place puts it a few
 * units in front of a runner. Time then moves on through Engine.Step, Engine.Run or Harness.Until,
 * and the assertions read state back from GameStats, the cat, the audio sources and the scene
 * objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrackPieceTests
{
	static CatScript Cat => GameStats.Cat;
	static bool Grounded(Component runner) => runner.GetComponent<CharacterController>().isGrounded;
	/// <summary>
	/// Only the second AudioSource on the audio object is read, so the clip-name checks ("Coin",
	/// "Box") look at that source alone.
	/// </summary>
	static AudioSource Effects => GameStats.Audio.GetComponents<AudioSource>()[1];

	/// <summary>A piece of the game scene's platform prefabs.</summary>
	static T Prefab<T>(System.Func<T, bool> pick) where T : Component =>
		GameStats.PlatformMgr.platfromPrefabs.Concat(GameStats.PlatformMgr.bridgePlatfromPrefabs).Concat(GameStats.PlatformMgr.advancePlatfromPrefabs)
			.SelectMany(p => p.GetComponentsInChildren<T>(true)).First(pick);

	/// <summary>The piece, at its height above the ground, that many units ahead of the runner.</summary>
	static T Place<T>(T piece, Component runner, float distance) where T : Component
	{
		// The piece's own local y is read before it is moved, so a prefab child keeps its height
		// offset: a local y of 1 puts it at the runner's height, and a local y of 3 puts it two
		// units above.
		float height = piece.transform.localPosition.y;
		piece.transform.rotation = runner.transform.rotation;
		piece.transform.position = runner.transform.position + runner.transform.forward * distance + Vector3.up * (height - 1);
		return piece;
	}

	/// <summary>A clone of a prefab's piece, placed ahead of the runner.</summary>
	static T Ahead<T>(T piece, Component runner, float distance) where T : Component =>
		Place((T)Object.Instantiate(piece), runner, distance);

	static ObstacleScript Obstacle(int lane, bool escape, bool glideable)
	{
		// A 10 by 2 by 1 trigger box stands in front of the cat, carrying the lane and slide
		// fields passed in.
		GameObject g = new GameObject("Obstacle", typeof(BoxCollider));
		g.GetComponent<BoxCollider>().isTrigger = true;
		g.GetComponent<BoxCollider>().size = new Vector3(10, 2, 1);
		ObstacleScript obstacle = g.AddComponent<ObstacleScript>();
		(obstacle.LaneIndex, obstacle.LaneIndexForEscape, obstacle.isGlideable) = (lane, escape, glideable);
		// A local y of 1 makes Place set the obstacle at the cat's own height, 3 units ahead.
		obstacle.transform.localPosition = Vector3.up;
		return Place(obstacle, Cat, 3);
	}

	/// <summary>A mouse from the advanced platforms' invoker, placed as there on the next platform,
	/// and slowed so that the cat soon reaches it.</summary>
	static MouseRunnerScript SpawnMouse(int platformsAhead = 1)
	{
		// The first invoker in the prefabs is cloned and parented, with local values kept, to the
		// platform that lies platformsAhead steps past the cat's current one.
		MouseInvokerScript prefab = Prefab<MouseInvokerScript>(i => true);
		MouseInvokerScript invoker = (MouseInvokerScript)Object.Instantiate(prefab);
		GameObject platform = Cat.currentPlatform;
		for (int i = 0; i < platformsAhead; i++)
			platform = GameStats.PlatformMgr.getNextPlatform(platform);
		invoker.transform.SetParent(platform.transform, false);
		invoker.transform.localPosition = prefab.transform.localPosition;
		invoker.transform.localRotation = Quaternion.identity;
		// One step lets the invoker produce its mouse, and the last MouseRunnerScript that
		// FindObjectsOfType returns is taken as that mouse.
		Engine.Step();
		MouseRunnerScript mouse = (MouseRunnerScript)Object.FindObjectsOfType(typeof(MouseRunnerScript)).Last();
		mouse.defaultSpeed = 0.26f;
		return mouse;
	}

	/// <summary>
	/// Straight-line distance, so a height difference also counts toward the gap.
	/// </summary>
	static float Gap(Component mouse) => Vector3.Distance(mouse.transform.position, Cat.transform.position);

	[Fact]
	public void ABubbleTouchedByTheCatCountsPlaysTheCoinAndSpinsTheIcon()
	{
		Harness.Play();
		Harness.StartRun();
		// The count is taken before any bubble is touched, so the last check shows that exactly
		// one bubble object is gone one step after the first pickup.
		int bubbles = Object.FindObjectsOfType(typeof(BubbleScript)).Length;
		Harness.Until(() => Cat.bubblesCount == 1);
		Assert.Equal("Coin", Effects.clip.name);
		Assert.True(Effects.isPlaying);
		Assert.True(GameStats.Hud3D.transform.localScale.x > 1);
		Engine.Step();
		Assert.Equal(bubbles - 1, Object.FindObjectsOfType(typeof(BubbleScript)).Length);
	}

	[Fact]
	public void AMouseWaitsThenRunsOntoTheTrackAndASlideCatchesIt()
	{
		Harness.Play();
		Harness.StartRun();
		// Spawning two platforms ahead leaves time to watch the waiting phase: for 0.5 seconds the
		// mouse moves less than 0.01 units and its animator speed is 0.
		MouseRunnerScript mouse = SpawnMouse(2);
		Assert.Equal(1, GameStats.MiceCount);
		Vector3 waiting = mouse.transform.position, target = mouse.TargetPosition;
		Engine.Run(0.5f);
		Assert.True(Vector3.Distance(waiting, mouse.transform.position) < 0.01f);
		Assert.Equal(0, mouse.GetComponent<Animator>().speed);
		// Only x and z are compared, because y is taken from the mouse itself; after arriving, the
		// mouse animates at speed 1.
		Harness.Until(() => Vector3.Distance(mouse.transform.position, new Vector3(target.x, mouse.transform.position.y, target.z)) < 1);
		Assert.Equal(1, mouse.GetComponent<Animator>().speed);
		// Within 15 units, four arrow images must exist one step later.
		Harness.Until(() => Gap(mouse) < 15);
		Engine.Step();
		Assert.Equal(4, Object.FindObjectsOfType(typeof(Image)).Count(i => i.name == "Arrow(Clone)"));

		Harness.Until(() => Gap(mouse) < 6);
		// S is pressed at 6 units; the catch destroys the mouse, adds a kill, keeps MiceCount
		// equal to the mice still in the scene, shows the first death pose and removes every
		// arrow.
		Harness.Press(KeyCode.S);
		Harness.Until(() => !mouse, 1);
		Assert.Equal(1, Cat.killsCount);
		Assert.Equal(Object.FindObjectsOfType(typeof(MouseRunnerScript)).Length, GameStats.MiceCount);
		Assert.True(GameStats.DeathPose.Poses[0].GetComponent<MeshRenderer>().enabled);
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(Image)), i => i.name == "Arrow(Clone)");
	}

	[Fact]
	public void OnlyASlideOrTheFallingPartOfAJumpCatchesAMouse()
	{
		// Each case is (jump, slide, caught): an upward jump vector of 0.9 catches the mouse, one
		// of 1.5 misses it, and 0 leaves the cat running into it.
		foreach ((float jump, bool slide, bool caught) in new[] { (0.9f, false, true), (1.5f, false, false), (0f, false, false) })
		{
			Harness.Play();
			Harness.StartRun();
			MouseRunnerScript mouse = SpawnMouse();
			Harness.Until(() => Gap(mouse) < 6);
			if (jump > 0)
				Cat.JumpVector = new Vector3(0, jump, 0);
			Engine.Run(0.3f);
			// Unity's overloaded ! is true for a destroyed object, so caught means the mouse
			// object is gone.
			Assert.Equal(caught, !mouse);
			Assert.Equal(caught ? 1 : 0, Cat.killsCount);
			if (!caught)
				Assert.True(Cat.speedSlowDownFactor < 1);
		}
	}

	[Fact]
	public void AMouseLeftBehindIsRemovedAndCountedOut()
	{
		Harness.Play();
		Harness.StartRun();
		MouseRunnerScript mouse = SpawnMouse();
		// Moving to lane 0 makes the cat pass the mouse; the log must then show "Mouse Destroyed",
		// and the cat stays alive with no kill.
		Harness.Press(KeyCode.A);
		Assert.Contains("Mouse Destroyed", Harness.Log(() => Harness.Until(() => !mouse)));
		Assert.True(Cat.IsAlive);
		Assert.Equal(0, Cat.killsCount);
		Assert.Equal(Object.FindObjectsOfType(typeof(MouseRunnerScript)).Length, GameStats.MiceCount);
	}

	[Fact]
	public void ObstaclesKillSpringsLaunchAndInvokersSteerTheComputerRunners()
	{
		Harness.Play();
		Harness.StartRun();
		// The spring sits in lane 1, the cat's starting lane, so the cat leaves the ground with
		// IsJump set and later lands.
		Ahead(Prefab<SpringScript>(s => s.LaneIndex == 1), Cat, 3);
		Harness.Until(() => !Grounded(Cat), 1);
		Assert.True(Cat.GetComponent<Animator>().GetBool("IsJump"));
		Harness.Until(() => Grounded(Cat));

		Mouse1Script mouse = Mouse1Script.instance;
		Ahead(Prefab<JumpInvokerScript>(j => true), mouse, 2);
		Harness.Until(() => !Grounded(mouse), 1);
		Harness.Until(() => Grounded(mouse));
		// Blocking lanes 0 and 2 keeps Mouse1 in lane 1, while blocking only lane 1 moves it off.
		Ahead(Prefab<ObstacleInvoker>(o => o.ObstacleIndices.SequenceEqual(new[] { 0, 2 })), mouse, 2);
		Engine.Run(0.3f);
		Assert.Equal(1, mouse.currentTrackIndex);
		Ahead(Prefab<ObstacleInvoker>(o => o.ObstacleIndices.SequenceEqual(new[] { 1 })), mouse, 2);
		Harness.Until(() => mouse.currentTrackIndex != 1, 1);

		Ahead(Prefab<ObstacleScript>(o => o.LaneIndex == 1 && !o.LaneIndexForEscape), Cat, 3);
		Harness.Until(() => !Cat.IsAlive, 1);
		Assert.Equal("Box", Effects.clip.name);
		Assert.Equal(GameScreen.GAME_OVER_SCREEN, GameStats.CurrentScreen);
	}

	[Fact]
	public void ObstaclesKillByTheirLaneAndSlideRules()
	{
		// Each case is (lane, escape, glide, catLane, sliding, dies). For example, a lane -1
		// glideable obstacle kills a cat in lane 1 only when it does not slide, and a lane 0
		// glideable one kills a sliding cat in lane 0.
		var cases = new[]
		{
			(1, false, false, 0, false, false),
			(1, true, false, 1, false, false),
			(1, true, false, 2, false, true),
			(-1, false, false, 2, false, true),
			(-1, false, true, 1, false, true),
			(-1, false, true, 1, true, false),
			(0, false, true, 0, true, true),
		};
		foreach ((int lane, bool escape, bool glide, int catLane, bool sliding, bool dies) in cases)
		{
			Harness.Play();
			Harness.StartRun();
			// From the starting lane 1, A moves to lane 0 and D to lane 2; the 0.2 seconds let the
			// switch settle before any slide.
			if (catLane != 1)
				Harness.Press(catLane == 0 ? KeyCode.A : KeyCode.D);
			Engine.Run(0.2f);
			if (sliding)
				Harness.Press(KeyCode.S);
			Obstacle(lane, escape, glide);
			Engine.Run(0.3f);
			Assert.True(dies != Cat.IsAlive, (lane, escape, glide, catLane, sliding).ToString());
		}
	}

	[Fact]
	public void ASpringLaunchesOnlyInItsLane()
	{
		Harness.Play();
		Harness.StartRun();
		// The spring's lane is changed to 0 after placing while the cat stays in lane 1, so the
		// cat must stay grounded.
		Ahead(Prefab<SpringScript>(s => true), Cat, 3).LaneIndex = 0;
		Engine.Run(0.3f);
		Assert.True(Grounded(Cat));
	}

	[Fact]
	public void ObstacleInvokersSteerToTheFreeLaneOrOver()
	{
		foreach ((int[] blocked, int from) in new[] { (new[] { 1, 2 }, 1), (new[] { 0, 1 }, 1), (new[] { 0, 1 }, 0), (new[] { 0, 1, 2 }, 1) })
		{
			Harness.Play();
			Harness.StartRun();
			Mouse1Script mouse = Mouse1Script.instance;
			mouse.OnLaneSwitchExternal(from);
			Engine.Run(0.2f);
			GameObject g = new GameObject("Invoker", typeof(BoxCollider));
			g.GetComponent<BoxCollider>().isTrigger = true;
			g.GetComponent<BoxCollider>().size = new Vector3(10, 4, 1);
			g.AddComponent<ObstacleInvoker>().ObstacleIndices = blocked.ToList();
			g.transform.position = Vector3.up;
			Place(g.transform, mouse, 2);
			bool jumped = false;
			for (int i = 0; i < 15; i++, Engine.Step())
				jumped |= !Grounded(mouse);
			// The free lane is the lowest unblocked one, or -1. Traced: {1,2} from 1 gives 0,
			// which is adjacent, so the mouse moves there; {0,1} from 0 gives 2, two lanes away,
			// so the mouse must jump and stay in lane 0; {0,1,2} gives -1, so it jumps.
			int free = new[] { 0, 1, 2 }.Except(blocked).Cast<int?>().FirstOrDefault() ?? -1;
			if (free >= 0 && System.Math.Abs(free - from) == 1)
				Assert.Equal(free, mouse.currentTrackIndex);
			else
				Assert.True(jumped && mouse.currentTrackIndex == from, string.Join(",", blocked));
		}
	}

	[Fact]
	public void BridgesTurnTheCameraToTheSideAndDropARunnerOffTheMiddleLane()
	{
		Harness.Play();
		Harness.StartRun();
		Harness.Until(() => GameStats.CamScript.IsSideView);
		Harness.Press(KeyCode.A);
		// In side view, pressing A leaves the cat in lane 1, and the camera sits more than 5 units
		// to the cat's right.
		Assert.Equal(1, Cat.currentTrackIndex);
		Engine.Run(1);
		Transform cam = GameStats.CamScript.transform;
		Assert.True(Vector3.Dot(cam.position - Cat.transform.position, Cat.transform.right) > 5);
		Harness.Until(() => !GameStats.CamScript.IsSideView);
		Assert.True(Cat.IsAlive);
		GameObject next = GameStats.PlatformMgr.getNextPlatform(Cat.currentPlatform);
		// Setting the next platform's first track pointer to SIDE_VIEW must turn the camera
		// sideways again once the cat reaches that platform.
		next.GetComponent<PlatformScript>().track.Spheres[0].GetComponent<TrackPointer>().view = TrackPointer.SIDE_VIEW;
		Harness.Until(() => Cat.currentPlatform == next);
		Assert.True(GameStats.CamScript.IsSideView);

		Harness.Play();
		Harness.StartRun();
		// In a new run the cat leaves the middle lane at the start and later dies, with the camera
		// in side view and the game-over screen shown.
		Harness.Press(KeyCode.A);
		Harness.Until(() => !Cat.IsAlive);
		Assert.True(GameStats.CamScript.IsSideView);
		Assert.Equal(GameScreen.GAME_OVER_SCREEN, GameStats.CurrentScreen);
	}
}
