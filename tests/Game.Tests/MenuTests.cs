/*
 * Drives the menus in the game scene: the splash screen and its camera swing, the how-to-play
 * screen, the exit dialog, and the music with its mute button. Each test starts with Harness.Play
 * and acts through named buttons and keys, checking the current screen, screen alpha and time
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuSwingsTheCameraRoundTheCatAndActsOnlyFromTheSplash()
	{
		Harness.Play();
		SplashScript splash = GameStats.Splash;
		RectTransform start = splash.StartBtn.rectTransform;
		// The hand cursor's y sits on the start button's lower edge, its centre y minus half its
		// height.
		Assert.Equal(start.position.y - start.rect.height / 2, splash.HandCursor.rectTransform.position.y, 3);
		Transform cam = GameStats.CamScript.transform;
		Vector3 before = cam.position;
		Engine.Run(1);
		Assert.True(Vector3.Distance(before, cam.position) > 0.1f);
		// A dot product above 0.99 means the camera keeps pointing at the cat while it moves.
		Assert.True(Vector3.Dot(cam.forward, (GameStats.Cat.transform.position - cam.position).normalized) > 0.99f);

		float home = splash.transform.position.x;
		// Once How To Play is open, clicks on the splash's Start and Leaderboard buttons change
		// nothing, and within a second the splash slides past the right edge of the screen.
		Harness.Click("HowToPlayBtn");
		Harness.Click("StartBtn");
		Harness.Click("LeaderboardBtn");
		Assert.Equal(GameScreen.HOW_TO_PLAY_SCREEN, GameStats.CurrentScreen);
		Engine.Run(1);
		Assert.True(splash.transform.position.x > Screen.width);
		// Escape brings the splash back to where it began, within one unit.
		Harness.Press(KeyCode.Escape);
		Engine.Run(1);
		Assert.Equal(home, splash.transform.position.x, 1);

		// The like button's page address must appear in Application.openedURLs.
		Harness.Click("LikeBtn");
		Assert.Contains("https://www.facebook.com/ExampleStudioPage", Application.openedURLs);
	}

	[Fact]
	public void HowToPlayOpensFromTheMenuAndBackOrEscapeReturns()
	{
		Harness.Play();
		foreach (bool escape in new[] { false, true })
		{
			Harness.Click("HowToPlayBtn");
			Assert.Equal(1, Harness.Alpha(GameStats.HowToPlay));
			if (escape)
				Harness.Press(KeyCode.Escape);
			else
				Harness.Click("BackBtn");
			Assert.Equal(GameScreen.SPLASH_SCREEN, GameStats.CurrentScreen);
			Assert.Equal(0, Harness.Alpha(GameStats.HowToPlay));
		}
		// A BaseScreen added to a bare object still shows at full alpha.
		BaseScreen neverHidden = new GameObject("Screen", typeof(CanvasGroup)).AddComponent<BaseScreen>();
		neverHidden.Show();
		Assert.Equal(1, Harness.Alpha(neverHidden));
	}

	[Fact]
	public void ExitDialogAsksInARunAndOnTheMenu()
	{
		Harness.Play();
		Harness.StartRun();
		// In a run, Escape opens the exit dialog with time stopped; No closes it, YesBtn can no
		// longer be clicked, and time is back at 1 after 3.1 seconds.
		Harness.Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Harness.Click("NoBtn");
		Assert.False(Engine.Click("YesBtn"));
		Engine.Run(3.1f);
		Assert.Equal(1, Time.timeScale);

		// Yes during a run only returns to the splash; Yes on the splash asks the application to
		// quit.
		Harness.Press(KeyCode.Escape);
		Harness.Click("YesBtn");
		Assert.Equal(GameScreen.SPLASH_SCREEN, GameStats.CurrentScreen);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Application.quitRequested);

		Harness.Press(KeyCode.Escape);
		Harness.Click("NoBtn");
		Assert.Equal(1, Time.timeScale);
		Harness.Press(KeyCode.Escape);
		Harness.Click("YesBtn");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void IntroMusicIsQuieterThanTheGameMusicAndTheVolumeButtonMutesBoth()
	{
		Harness.Play();
		Assert.Equal("IntroMusic", Harness.Music.clip.name);
		// Intro music plays at a quarter volume and the game music at full volume once Start is
		// clicked.
		Assert.Equal(0.25f, Harness.Music.volume);
		Harness.Click("StartBtn");
		Assert.Equal("GameMusic", Harness.Music.clip.name);
		Assert.Equal(1f, Harness.Music.volume);

		RawImage icon = GameObject.Find("VolumeBtn").GetComponent<RawImage>();
		// Each click swaps the icon texture and mutes or unmutes every audio source.
		Harness.Click("VolumeBtn");
		Assert.Equal("VolumeOff", icon.texture.name);
		Assert.All(GameStats.Audio.GetComponents<AudioSource>(), s => Assert.True(s.mute));
		Harness.Click("VolumeBtn");
		Assert.Equal("VolumeOn", icon.texture.name);
		Assert.All(GameStats.Audio.GetComponents<AudioSource>(), s => Assert.False(s.mute));
	}
}
