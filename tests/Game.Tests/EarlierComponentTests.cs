/*
 * Exercises single game components on bare objects instead of through the menus. OnGround resets
 * the engine, lays a long ground box and builds a runner with a CharacterController and an
 * Animation of looping clips, then adds the component so it finds both when it starts. The track
 * and leaderboard tests load the game scene with Harness.Play and wire the component to its
 * platform manager, camera or board parts by hand. Each test advances time with Engine.Run or
 * Engine.Step while holding, pressing or releasing keys, then checks position, grounding,
 * animation or the rows shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EarlierComponentTests
{
	/// <summary>
	/// isGrounded comes from the controller's last move, so it means something only after at least
	/// one frame has run.
	/// </summary>
	static bool Grounded(Component runner) => runner.GetComponent<CharacterController>().isGrounded;

	/// <summary>A runner on a long solid box, with a looping clip of each name.</summary>
	static T OnGround<T>(params string[] clips) where T : Component
	{
		Harness.Fresh();
		BoxCollider ground = new GameObject("Ground", typeof(BoxCollider)).GetComponent<BoxCollider>();
		(ground.center, ground.size) = (new Vector3(0, -0.5f, 90), new Vector3(40, 1, 200));
		GameObject runner = new GameObject("Runner", typeof(CharacterController), typeof(Animation));
		runner.transform.position = new Vector3(0, 1, 0);
		// Clips go in before AddComponent so the component sees them as soon as it is added; Loop
		// keeps IsPlaying true however long the run lasts.
		foreach (string clip in clips)
			runner.GetComponent<Animation>().AddClip(new AnimationClip { wrapMode = WrapMode.Loop }, clip);
		return runner.AddComponent<T>();
	}

	[Fact]
	public void CatRunsForwardOnTheGroundAndJumpsFromIt()
	{
		Cat cat = OnGround<Cat>("CatRun");
		// Log redirects standard output for the run and its text is dropped here, so the cat's log
		// lines stay off the console.
		Harness.Log(() => Engine.Run(0.2f));
		Assert.True(Grounded(cat));
		// More than 10 units in 0.2 seconds means a forward speed above 50 units per second.
		Assert.True(cat.transform.position.z > 10);
		Assert.Equal(cat.transform.localPosition.z, Cat.distanceTraveled, 1);
		Assert.True(cat.animation.IsPlaying("CatRun"));
		// Space is held for the whole 0.1 seconds rather than pressed for one frame, and released
		// afterwards so the key does not stay down.
		Input.HoldKey(KeyCode.Space);
		Harness.Log(() => Engine.Run(0.1f));
		Input.ReleaseKey(KeyCode.Space);
		Assert.True(cat.transform.position.y > 2);
	}

	[Fact]
	public void RunnerRunsSteersByKeysAndTiltAndJumps()
	{
		Runner runner = OnGround<Runner>("RunAim");
		// The GUI Text object exists before any frame runs, so it is there whenever the runner
		// writes the tilt into it.
		GUIText text = new GameObject("GUI Text", typeof(GUIText)).GetComponent<GUIText>();
		Harness.Log(() => Engine.Run(0.2f));
		Assert.True(runner.transform.position.z > 10);
		Assert.True(runner.animation.IsPlaying("RunAim"));
		// A sideways tilt of 0.5 held for 0.2 seconds must carry the runner to x 2.5, with the
		// text showing the tilt.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Run(0.2f);
		Input.acceleration = Vector3.zero;
		Assert.Equal(2.5f, runner.transform.position.x, 2);
		Assert.Equal("Test 0.5", text.text);
		Input.HoldKey(KeyCode.A);
		// 0.1 seconds of A brings x from 2.5 back to 0.
		Engine.Run(0.1f);
		Input.ReleaseKey(KeyCode.A);
		Assert.Equal(0, runner.transform.position.x, 2);
		// Unlike the cat, the runner jumps on a single frame's key press, rising above y 3 within
		// 0.1 seconds.
		Harness.Press(KeyCode.Space);
		Engine.Run(0.1f);
		Assert.True(runner.transform.position.y > 3);
	}

	[Fact]
	public void CatScriptCopyFollowsTheTrackChangesLaneSlidesAndStopsWhenKilled()
	{
		// Play loads the game scene so the platform manager and camera exist; the copy is wired to
		// them by hand because it is added outside the scene.
		Harness.Play();
		GameObject g = new GameObject("CatCopy", typeof(CharacterController), typeof(Animation));
		foreach (string clip in new[] { "CatRun", "CatSkate", "CatJump", "CatTrip" })
			g.GetComponent<Animation>().AddClip(new AnimationClip { wrapMode = WrapMode.Loop }, clip);
		CatScriptCopy copy = g.AddComponent<CatScriptCopy>();
		copy.PlatformManagerContainer = GameStats.PlatformMgr.gameObject;
		copy.camera = GameStats.CamScript;
		Track track = GameStats.PlatformMgr.GetPlatform(0).GetComponent<PlatformScript>().track;
		Engine.Run(0.3f);
		// Progress is the copy's displacement projected on the direction from the first to the
		// second centre point of platform 0's track.
		Vector3 start = track.Spheres[0].transform.position, along = (track.Spheres[1].transform.position - start).normalized;
		Assert.True(Vector3.Dot(copy.transform.position - start, along) > 10);
		Assert.True(copy.animation.IsPlaying("CatRun"));

		// One press moves the lane index from 1 to 2 in the same step, and the copy's sideways
		// offset from the first centre point then equals the right lane's offset.
		Harness.Press(KeyCode.RightArrow);
		Assert.Equal(2, copy.currentTrackIndex);
		Vector3 right = track.SpheresR[0].transform.position - start;
		Assert.Equal(right.magnitude, Vector3.Dot(copy.transform.position - start, right.normalized), 1);
		// The lane change lifts the copy off the ground; only after it lands does Down start a
		// glide.
		Engine.Run(0.1f);
		Assert.False(Grounded(copy));
		Harness.Until(() => Grounded(copy));
		Harness.Press(KeyCode.DownArrow);
		Assert.True(copy.isGLiding);

		GameObject next = GameStats.PlatformMgr.getNextPlatform(copy.currentPlatform);
		// A non-perspective next platform is expected to put the lane index back to 1, the middle,
		// once the copy reaches it.
		next.GetComponent<PlatformScript>().isPerspective = false;
		Harness.Until(() => copy.currentPlatform == next);
		Assert.Equal(1, copy.currentTrackIndex);
		next = GameStats.PlatformMgr.getNextPlatform(next);
		track = next.GetComponent<PlatformScript>().track;
		// Bending the following track 10 units to the right at its third point lets the test see
		// the copy turn: 0.3 seconds on, its x lies 1 to 10 units right of the second point.
		track.Spheres[2].transform.position = track.Spheres[1].transform.position + Vector3.right * 10;
		Harness.Until(() => copy.currentPlatform == next);
		Engine.Run(0.3f);
		Assert.InRange(copy.transform.position.x - track.Spheres[1].transform.position.x, 1f, 10f);

		// After OnKilled the forward position holds to two decimals and the trip clip plays.
		copy.OnKilled();
		Vector3 at = copy.transform.position;
		Engine.Run(0.2f);
		Assert.Equal(at.z, copy.transform.position.z, 2);
		Assert.True(copy.animation.IsPlaying("CatTrip"));
	}

	[Fact]
	public void CatTestAnimScriptDrivesTheAnimatorByKeys()
	{
		Harness.Fresh();
		Animator animator = new GameObject("Cat", typeof(Animator), typeof(CatTestAnimScript)).GetComponent<Animator>();
		// The first Step lets the component start before any key is pressed.
		Engine.Step();
		// W changes nothing while no CatRun state plays; after Play("CatRun") the same press sets
		// IsJump.
		Harness.Press(KeyCode.W);
		Assert.False(animator.GetBool("IsJump"));
		animator.Play("CatRun");
		Harness.Log(() => Harness.Press(KeyCode.W));
		Assert.True(animator.GetBool("IsJump"));
		// Holding S for one step sets IsSlide; Space then sets WokeUp and R clears it again.
		Input.HoldKey(KeyCode.S);
		Engine.Step();
		Input.ReleaseKey(KeyCode.S);
		Assert.True(animator.GetBool("IsSlide"));
		Harness.Press(KeyCode.Space);
		Assert.True(animator.GetBool("WokeUp"));
		Harness.Press(KeyCode.R);
		Assert.False(animator.GetBool("WokeUp"));
	}

	[Fact]
	public void LeaderboardScriptOldFillsItsBoardsFromJsonText()
	{
		Harness.Play();
		LeaderboardScript board = GameStats.Leaderboard.Leaderboard;
		LeaderboardScriptOLD old = new GameObject("OldBoard").AddComponent<LeaderboardScriptOLD>();
		(old.LeaderboardBar, old.AllTimeBtn, old.MonthlyBtn, old.WeeklyBtn) = (board.LeaderboardBar, board.AllTimeBtn, board.MonthlyBtn, board.WeeklyBtn);
		Engine.Step();
		string Rows() => string.Join(",", old.GetComponentsInChildren<LeaderboardFieldScript>().Select(r => r.Name + ":" + r.Score));

		// One score arrives quoted and one bare, and both are read; the asserted rows are 27 times
		// the given scores, so 10 becomes 270, 2 becomes 54 and 1 becomes 27.
		old.SetAllTimeData("{\"data\":[{\"name\":\"Bob\",\"score\":\"10\"},{\"name\":\"Cid\",\"score\":2}]}");
		old.SetMonthlyData("{\"data\":[{\"name\":\"Dee\",\"score\":1}]}");
		// An object with no data list must leave the weekly view with no rows.
		old.SetWeeklyData("{}");
		Engine.Step();
		Assert.Equal("Bob:270,Cid:54", Rows());
		board.MonthlyBtn.OnTouch();
		Engine.Step();
		Assert.Equal("Dee:27", Rows());
		board.WeeklyBtn.OnTouch();
		Engine.Step();
		Assert.Equal("", Rows());
	}
}
