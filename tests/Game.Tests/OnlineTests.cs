/*
 * Plays the game against a local GameServer on a free loopback port. xUnit builds a new instance
 * for each test, so the constructor starts a server and Dispose stops it, giving each test an
 * empty server. Post sends form requests the way the game does, to seed players and read back
 * stored scores, and AddPlayer dates a score by moving the server clock. LogIn starts fresh with a
 * chosen Facebook user and the server's host, loads the login scene and escapes into the game,
 * whose leaderboard Rows then reads.
 */
using System;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class OnlineTests : IDisposable
{
	/// <summary>
	/// A Facebook user as comma-separated id, two name parts and gender, in the form FB_USER takes.
	/// </summary>
	const string Ana = "1001,Ana,Cat,female";
	readonly GameServer server;
	readonly string host;

	public OnlineTests()
	{
		server = Harness.Server(out host);
		Environment.SetEnvironmentVariable("WWW_HOST", host);
	}

	public void Dispose() => server.Stop();

	/// <summary>The login scene with that Facebook user, then Escape to the game.</summary>
	void LogIn(string user, int localBest = 0)
	{
		Harness.Fresh(user, host);
		// The local best goes in after Fresh has picked a new PlayerPrefs file and before the
		// scene loads, so the game finds it at startup.
		if (localBest > 0)
			PlayerPrefs.SetInt("BEST_SCORE_KEY", localBest);
		Harness.Load(0);
		Harness.Press(KeyCode.Escape);
		Engine.Run(0.1f);
	}

	static JSONNode Post(string path, string id, string field, string value)
	{
		WWWForm form = new WWWForm();
		form.AddField("fb_id", id);
		form.AddField(field, value);
		WWW www = new WWW("http://api.game-studio.example/" + path, form);
		// Any request error fails the test here rather than later as a parse failure.
		Assert.Null(www.error);
		return JSON.Parse(www.data);
	}

	static void AddPlayer(string id, string name, int score, int daysAgo, GameServer server)
	{
		Post("user_add.php", id, "name", name);
		// The clock moves back only for the score post, so that score is dated daysAgo days
		// earlier: 40 days keeps it on the all-time board only, 10 days on all-time and monthly, 0
		// days on all three.
		server.Clock = () => DateTime.UtcNow.AddDays(-daysAgo);
		Post("score.php", id, "score", score.ToString());
		server.Clock = () => DateTime.UtcNow;
	}

	static LeaderboardScript Board => GameStats.Leaderboard.Leaderboard;

	static string Rows() =>
		string.Join(",", Board.GetComponentsInChildren<LeaderboardFieldScript>().Select(r => r.Name + ":" + r.Score));

	[Fact]
	public void TheLoginSceneLogsInTheConfiguredUserOrLogsAFailure()
	{
		foreach (string user in new[] { Ana, null })
		{
			Harness.Fresh(user);
			string log = Harness.Log(() => Harness.Load(0));
			Assert.Contains(user == null ? "FB Logged In Failed" : "FB LOG IN Worked 1001", log);
			Assert.Equal(user == null ? "" : "1001", GameStats.FB_ID);
			Harness.Press(KeyCode.Escape);
			Engine.Step();
			Assert.False(GameStats.FB_Plugin.activeInHierarchy);
			Assert.NotNull(GameStats.Cat);
		}
	}

	[Fact]
	public void TheLeaderboardShowsTheThreeBoardsAndUploadsABetterLocalBest()
	{
		AddPlayer("2", "Bob", 300, 40, server);
		AddPlayer("3", "Cid", 200, 10, server);
		LogIn(Ana, 500);
		// Logging in with a local best of 500 and no score on the server uploads the 500.
		Assert.Equal(500, Post("check.php", "1001", "report", "report")["score"]["score"].AsInt);

		Harness.Click("LeaderboardBtn");
		Assert.Equal(GameScreen.LEADER_BOARD_SCREEN, GameStats.CurrentScreen);
		Assert.Equal(1, Harness.Alpha(GameStats.Leaderboard));
		// The player's own row has an empty name and leads, and each board keeps only the scores
		// inside its period.
		Assert.Equal(":500,Bob:300,Cid:200", Rows());
		Harness.Click("MonthlyBtn");
		Assert.Equal(":500,Cid:200", Rows());
		Harness.Click("WeeklyBtn");
		Assert.Equal(":500", Rows());
		// After its click only the Weekly button is selected.
		Assert.Equal(new[] { false, false, true }, new[] { Board.AllTimeBtn, Board.MonthlyBtn, Board.WeeklyBtn }.Select(b => b.Selected));
		Harness.Click("BackBtn");
		Assert.Equal(GameScreen.SPLASH_SCREEN, GameStats.CurrentScreen);
	}

	[Fact]
	public void AGameOverWhileLoggedInPostsTheScore()
	{
		LogIn(Ana);
		Harness.StartRun();
		Harness.Press(KeyCode.E);
		// 1.1 seconds after the death the score has been posted and matches the local best.
		Engine.Run(1.1f);
		int posted = Post("check.php", "1001", "report", "report")["score"]["score"].AsInt;
		Assert.True(posted > 0);
		Assert.Equal(posted, BestScore.Score);
	}

	[Fact]
	public void ABoardShowsAtMostTwentyRows()
	{
		// 25 players score 100 to 124; the board shows 20 rows, highest first.
		for (int i = 0; i < 25; i++)
			AddPlayer("p" + i, "P" + i, 100 + i, 0, server);
		LogIn(Ana);
		Harness.Click("LeaderboardBtn");
		Assert.Equal(20, Board.GetComponentsInChildren<LeaderboardFieldScript>().Length);
		Assert.StartsWith("P24:124,P23:123", Rows());
	}

	[Fact]
	public void AMissingListEmptiesTheWeeklyBoardButKeepsTheMonthlyOne()
	{
		AddPlayer("2", "Bob", 300, 0, server);
		LogIn(Ana);
		Harness.Click("LeaderboardBtn");
		// The test expects this array to empty the weekly board while the monthly rows stay.
		JSONArray missing = JSON.Parse("{}")["week"]["data"].AsArray;
		Board.SetWeeklyData(missing);
		Board.SetMonthlyData(missing);
		Harness.Click("MonthlyBtn");
		Assert.Equal("Bob:300", Rows());
		Harness.Click("WeeklyBtn");
		Assert.Equal("", Rows());
	}

	[Fact]
	public void AServerErrorLeavesTheBoardsAsTheyWere()
	{
		AddPlayer("2", "Bob", 300, 0, server);
		LogIn(Ana);
		Harness.Click("LeaderboardBtn");
		// With the server stopped the next fetch fails, is logged as a WWW Error, and the earlier
		// rows stay.
		server.Stop();
		Harness.Click("BackBtn");
		string log = Harness.Log(() => Harness.Click("LeaderboardBtn"));
		Assert.Contains("WWW Error", log);
		Assert.Equal("Bob:300", Rows());
	}

	[Fact]
	public void ConnectOnTheFacebookScreenLogsInReadsTheProfileAndOpensTheLeaderboard()
	{
		// With no user the leaderboard opens the connect screen, and Connect stays there while
		// FB_USER is unset; once it is set and a score exists, Connect logs in, reads name and
		// gender, and switches to the board.
		LogIn(null);
		Harness.Click("LeaderboardBtn");
		Assert.Equal(GameScreen.LEADER_BOARD_SCREEN_FB, GameStats.CurrentScreen);
		Harness.Click("ConnectBtn");
		Assert.Equal(GameScreen.LEADER_BOARD_SCREEN_FB, GameStats.CurrentScreen);
		Assert.Equal("", GameStats.FB_ID);

		Post("score.php", "1001", "score", "300");
		Environment.SetEnvironmentVariable("FB_USER", Ana);
		Harness.Click("ConnectBtn");
		Assert.Equal(GameScreen.LEADER_BOARD_SCREEN, GameStats.CurrentScreen);
		Assert.Equal(("1001", "Ana Cat", "female"), (GameStats.FB_ID, GameStats.FB_Name, GameStats.FB_Gender));
		Assert.Equal(0, Harness.Alpha(GameStats.LeaderboardFB));
		Assert.Equal(1, Harness.Alpha(GameStats.Leaderboard));
		Assert.Equal("Ana Cat:300", Rows());
	}
}
