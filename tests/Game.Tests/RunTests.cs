/*
 * Plays runs in the game scene: the intro where the mouse steals the bag, lane following and
 * steering, jump and slide rules, platform recycling, the HUD with its spinning bubble icon, and
 * pause. Most tests call Play then StartRun and drive the cat with keys and swipes. DistanceToLane
 * measures how near the cat is to a lane's line of points, and the platform and HUD checks read
 * GameStats objects directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
	static CatScript Cat => GameStats.Cat;
	static bool Grounded => Cat.GetComponent<CharacterController>().isGrounded;

	[Fact]
	public void StartingARunStealsTheBagThenWakesTheCatBehindTheMouse()
	{
		Harness.Play();
		Harness.Click("StartBtn");
		// Start at once plays the steal animation, shows the mouse carrying the bag, hides the
		// separate bag and shows the HUD, while the game proper has not begun.
		Animation steal = Cat.MouseWithBag.animation;
		Assert.True(steal.IsPlaying("MouseWithBagStole"));
		Assert.All(Cat.MouseWithBag.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
		Assert.All(Cat.Bag.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		Assert.Equal(1, Harness.Alpha(GameStats.HUD));
		Assert.False(CatScript.isGameStarted);

		Harness.Until(() => CatScript.isGameStarted);
		// The game proper begins between 1.4 and 1.7 seconds of game time; then the cat wakes with
		// the visible mouse more than 30 units away.
		Assert.InRange(Time.time, 1.4f, 1.7f);
		Harness.Until(() => CatScript.isStarted);
		Assert.True(Mouse1Script.instance.visible);
		Assert.True(Vector3.Distance(Cat.transform.position, Mouse1Script.instance.transform.position) > 30);
		Assert.True(Cat.GetComponent<Animator>().GetBool("WokeUp"));

		Engine.Run(3);
		Transform cam = GameStats.CamScript.transform;
		// Three seconds later the camera is within 7 units of the cat and faces roughly its way.
		Assert.True(Vector3.Distance(cam.position, Cat.transform.position) < 7);
		Assert.True(Vector3.Dot(cam.forward, Cat.transform.forward) > 0.8f);
	}

	[Fact]
	public void TheCatFollowsItsLaneAndSteersJumpsAndSlides()
	{
		Harness.Play();
		Harness.StartRun();
		// A steps from the middle lane to lane 0; a right swipe and RightArrow then step twice to
		// lane 2, each time ending within 0.1 of the lane.
		Harness.Press(KeyCode.A);
		Engine.Run(0.5f);
		Assert.Equal(0, Cat.currentTrackIndex);
		Assert.True(DistanceToLane(0) < 0.1f);
		Harness.Swipe(300, 0);
		Harness.Press(KeyCode.RightArrow);
		Engine.Run(0.5f);
		Assert.Equal(2, Cat.currentTrackIndex);
		Assert.True(DistanceToLane(2) < 0.1f);

		// An up swipe jumps; a down swipe after landing starts a glide that is over within 0.7
		// seconds.
		Harness.Swipe(0, 300);
		Engine.Run(0.1f);
		Assert.False(Grounded);
		Harness.Until(() => Grounded);
		Harness.Swipe(0, -300);
		Assert.True(Cat.isGLiding);
		Engine.Run(0.7f);
		Assert.False(Cat.isGLiding);

		GameObject first = GameStats.PlatformMgr.GetPlatform(0);
		Engine.Run(2);
		// The first platform has been destroyed, which Unity's bool conversion reports as false.
		Assert.False(first);
	}

	/// <summary>Distance, across the ground, from the cat to the nearest segment of that lane's
	/// points on its platform.</summary>
	static float DistanceToLane(int lane)
	{
		// Lane 0 reads the left points, 1 the centre and 2 the right. For each neighbouring pair
		// the cat is projected on the segment with t clamped to 0..1, and only the x and z gap
		// counts: for a=(0,0,0), next (0,0,10) and cat (1,5,4), t is 0.4 and the distance 1. With
		// fewer than two points the result stays float.MaxValue.
		Track track = Cat.currentPlatform.GetComponent<PlatformScript>().track;
		var points = (lane == 0 ? track.SpheresL : lane == 1 ? track.Spheres : track.SpheresR).Select(p => p.transform.position).ToList();
		Vector3 c = Cat.transform.position;
		float best = float.MaxValue;
		for (int i = 1; i < points.Count; i++)
		{
			Vector3 a = points[i - 1], d = points[i] - a;
			float t = Mathf.Clamp01(Vector3.Dot(c - a, d) / d.sqrMagnitude);
			Vector3 p = a + d * t - c;
			best = System.Math.Min(best, new Vector2(p.x, p.z).magnitude);
		}
		return best;
	}

	[Fact]
	public void LanesStayWithinZeroToTwo()
	{
		Harness.Play();
		Harness.StartRun();
		// Three D presses stop at lane 2 and four LeftArrow presses at lane 0, so the index stays
		// within 0 to 2.
		for (int i = 0; i < 3; i++)
			Harness.Press(KeyCode.D);
		Assert.Equal(2, Cat.currentTrackIndex);
		for (int i = 0; i < 4; i++)
			Harness.Press(KeyCode.LeftArrow);
		Assert.Equal(0, Cat.currentTrackIndex);
	}

	[Fact]
	public void AJumpStartsOnlyFromTheGround()
	{
		Harness.Play();
		Harness.StartRun();
		Harness.Press(KeyCode.W);
		Engine.Run(0.2f);
		float rising = Cat.JumpVector.y;
		// A second W in the air leaves JumpVector's y lower than before, so it did not restart the
		// jump.
		Harness.Press(KeyCode.W);
		Assert.True(Cat.JumpVector.y < rising);
	}

	[Fact]
	public void DownSlidesOnTheGroundAndPushesDownInTheAir()
	{
		// The same jump runs twice, once with S in the air; there S starts no glide but cuts the
		// air time by more than 0.1 seconds.
		float[] airTime = new float[2];
		foreach (int push in new[] { 0, 1 })
		{
			Harness.Play();
			Harness.StartRun();
			Harness.Press(KeyCode.UpArrow);
			Engine.Run(0.3f);
			if (push == 1)
				Harness.Press(KeyCode.S);
			Assert.False(Cat.isGLiding);
			float start = Time.time;
			Harness.Until(() => Grounded);
			airTime[push] = Time.time - start;
		}
		Assert.True(airTime[1] < airTime[0] - 0.1f);
	}

	[Fact]
	public void PassedPlatformsGoAndNewOnesComeFromThePoolsInTurn()
	{
		Harness.Play();
		PlatformsManager manager = GameStats.PlatformMgr;
		// Names trims "(Clone)" and a trailing 1, 2 or 3, so "Bridge2(Clone)" reads "Bridge"; an
		// empty slot joins as empty text.
		string Names() => string.Join(",", Enumerable.Range(0, 5).Select(i => manager.GetPlatform(i)?.name.Replace("(Clone)", "").TrimEnd('1', '2', '3')));
		Assert.Equal("Basic,Basic,Basic,Bridge,Bridge", Names());
		Harness.StartRun();
		// As the cat advances, passed platforms go and the window shifts from three Basic and two
		// Bridge to three Bridge and two Advanced, with five platforms not done.
		Harness.Until(() => Names() == "Bridge,Bridge,Bridge,Advanced,Advanced", 20);
		Assert.Equal(5, Object.FindObjectsOfType(typeof(PlatformScript)).Count(p => !((PlatformScript)p).isDone));
	}

	[Fact]
	public void TheHudCountsEveryStepAndTheBubbleIconTurnsAndCycles()
	{
		Harness.Play();
		HUD3D icon = GameStats.Hud3D;
		Material first = icon.Faces[0].renderer.sharedMaterial;
		// The face material changes within 5 seconds, and the side then shows the side material at
		// the same index in Materials.
		Harness.Until(() => icon.Faces[0].renderer.sharedMaterial != first, 5);
		Assert.Same(icon.SideMaterials[System.Array.IndexOf(icon.Materials, icon.Faces[0].renderer.sharedMaterial)], icon.Sides[0].renderer.sharedMaterial);
		// Turn gives one frame's drop in yaw, wrapped into 0..360: from 5 to 358 degrees it gives
		// (5 - 358 + 360) % 360 = 7.
		float Turn()
		{
			float angle = icon.transform.rotation.eulerAngles.y;
			Engine.Step();
			return (angle - icon.transform.rotation.eulerAngles.y + 360) % 360;
		}
		float slow = Turn();
		// MoveFast more than doubles the turn per frame; two seconds later it is back within 90%
		// to 100% of the slow rate.
		icon.MoveFast();
		Assert.True(Turn() > 2 * slow);
		Engine.Run(2);
		Assert.InRange(Turn(), slow * 0.9f, slow);

		Harness.StartRun();
		Assert.All(icon.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
		Text distance = GameStats.HUD.DistanceTxt;
		string before = distance.text;
		// Once running, the distance text changes every frame and the counts reach the HUD on the
		// next step.
		Engine.Step();
		Assert.NotEqual(before, distance.text);
		Cat.bubblesCount = 4;
		Cat.killsCount = 2;
		Engine.Step();
		Assert.Equal("4", GameStats.HUD.BubblesTxt.text);
		Assert.Equal("2", GameStats.HUD.KillsTxt.text);
	}

	[Fact]
	public void PauseStopsTimeAndResumeCountsThreeTwoOne()
	{
		Harness.Play();
		Harness.StartRun();
		// Pause stops time and the cat; Resume shows 3, 2 and 1 for a second each, then restores
		// time and hides the counter.
		Harness.Click("PauseBtn");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Harness.Alpha(GameStats.pause));
		Vector3 at = Cat.transform.position;
		Engine.Run(1);
		Assert.Equal(at, Cat.transform.position);

		Harness.Click("ResumeBtn");
		RawImage counter = GameStats.pause.Counter.GetComponent<RawImage>();
		foreach (string shown in new[] { "Counter3", "Counter2", "Counter1" })
		{
			Assert.Equal(shown, counter.texture.name);
			Assert.True(counter.enabled);
			Engine.Run(1);
		}
		Assert.Equal(1, Time.timeScale);
		Assert.False(counter.enabled);
		Assert.NotEqual(at, Cat.transform.position);

		// Going to the background pauses the game, and the main menu button from pause restores
		// time.
		Engine.Background();
		Engine.Step();
		Assert.Equal(0, Time.timeScale);
		Harness.Click("MainMenuBtn");
		Assert.Equal(GameScreen.SPLASH_SCREEN, GameStats.CurrentScreen);
		Assert.Equal(1, Time.timeScale);
	}
}
