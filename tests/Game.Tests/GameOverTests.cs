/*
 * Covers the end of a run: the E key kills the cat, the end screen counts the score up a moment
 * later, the best score is kept in PlayerPrefs, and three ways lead on. Die starts a run and
 * checks that one press reaches the game-over screen, so each loop pass begins from a new death.
 */
using UnityEngine;
using Xunit;

public class GameOverTests
{
	static CatScript Cat => GameStats.Cat;
	static EndScreenScript End => GameStats.EndScreen;

	static void Die()
	{
		Harness.StartRun();
		Harness.Press(KeyCode.E);
		Assert.Equal(GameScreen.GAME_OVER_SCREEN, GameStats.CurrentScreen);
	}

	[Fact]
	public void GameOverCountsUpTheScoreASecondLaterAndKeepsTheBest()
	{
		Harness.Play();
		Harness.StartRun();
		Cat.bubblesCount = 3;
		Cat.killsCount = 2;
		Harness.Press(KeyCode.E);
		Engine.Step();
		// The expected score is the metres on the HUD plus 10 per bubble and 50 per kill; with 3
		// bubbles and 2 kills that adds 130.
		int score = int.Parse(GameStats.HUD.DistanceTxt.text.Split(' ')[0]) + 3 * 10 + 2 * 50;
		// Nothing shows for 0.9 seconds, at 1.2 seconds the count is partway up, and two seconds
		// later it has reached the full score with the screen fully shown.
		Engine.Run(0.9f);
		Assert.Equal("", End.ScoreTxt.text);
		Engine.Run(0.3f);
		Assert.InRange(int.Parse(End.ScoreTxt.text), 1, score - 1);
		Engine.Run(2);
		Assert.Equal(score.ToString(), End.ScoreTxt.text);
		Assert.Equal(1, Harness.Alpha(End));
		Assert.Equal(score.ToString(), End.GetComponent<BestScoreUI>().ScoreText.text);

		// Restart resets the statics but keeps the PlayerPrefs file, so the best score shown after
		// reloading comes from storage.
		Harness.Restart();
		Harness.Load(1);
		Assert.Equal(score.ToString(), End.GetComponent<BestScoreUI>().ScoreText.text);
	}

	[Fact]
	public void GameOverLeadsToANewRunOrTheMenu()
	{
		Harness.Play();
		foreach (string way in new[] { "Escape", "MainMenuBtn", "RestartBtn" })
		{
			Die();
			// The 1.5-second wait lets the end screen come up before a key or button is used; only
			// RestartBtn leads back into the game, and each way hides the screen and revives the
			// cat.
			Engine.Run(1.5f);
			if (way == "Escape")
				Harness.Press(KeyCode.Escape);
			else
				Harness.Click(way);
			Assert.Equal(way == "RestartBtn" ? GameScreen.GAME_SCREEN : GameScreen.SPLASH_SCREEN, GameStats.CurrentScreen);
			Assert.Equal(0, Harness.Alpha(End));
			Assert.True(Cat.IsAlive);
		}
	}

	[Fact]
	public void ARestartGivesACleanRun()
	{
		Harness.Play();
		Harness.StartRun();
		Harness.Press(KeyCode.A);
		Cat.bubblesCount = 5;
		Cat.killsCount = 1;
		Engine.Run(2);
		Harness.Press(KeyCode.E);
		Engine.Run(1.5f);
		Harness.Click("RestartBtn");

		// After the restart the first platform is a Basic one, cat and mouse sit on its first
		// centre point in the middle lane, and the HUD reads zero; once the intro ends the counts
		// are still zero.
		PlatformScript first = GameStats.PlatformMgr.GetPlatform(0).GetComponent<PlatformScript>();
		Assert.StartsWith("Basic", first.name);
		Assert.Equal(first.track.Spheres[0].transform.position, Cat.transform.position);
		Assert.Equal(first.track.Spheres[0].transform.position, Mouse1Script.instance.transform.position);
		Assert.Equal(1, Cat.currentTrackIndex);
		Assert.False(CatScript.isGameStarted);
		Assert.Equal("0 M", GameStats.HUD.DistanceTxt.text);
		Assert.Equal("0", GameStats.HUD.BubblesTxt.text);
		Assert.Equal("0", GameStats.HUD.KillsTxt.text);
		Harness.Until(() => CatScript.isStarted);
		Assert.Equal(0, Cat.bubblesCount + Cat.killsCount);
		Assert.InRange(int.Parse(GameStats.HUD.DistanceTxt.text.Split(' ')[0]), 0, 5);
	}
}
