using UnityEngine;

/// <summary>
/// The game's shared state: the game scene's main objects, set when the scene is built, the
/// Facebook player, and the current screen. Setting CurrentScreen shows what that screen stands for.
/// </summary>
public class GameStats
{
	public static CatScript Cat;
	public static CameraScript CamScript;
	public static PlatformsManager PlatformMgr;
	public static HUDScript HUD;
	public static HUD3D Hud3D;
	public static EndScreenScript EndScreen;
	public static DeathPoseScript DeathPose;
	public static PauseScript pause;
	public static Canvas canvas;
	public static ResetScript resetScript;
	public static SplashScript Splash;
	public static AudioScript Audio;
	public static HowToPlayScript HowToPlay;
	public static LeaderboardParentScript Leaderboard;
	public static LeaderboardFBScript LeaderboardFB;

	/// <summary>
	/// The menu screen open now, which Escape hides.
	/// </summary>
	public static BaseScreen CurrentScreenObj;
	public static GameObject FB_Plugin;
	public static int MiceCount;

	public static string FB_ID = string.Empty;
	public static string FB_Name = string.Empty;
	public static string FB_Gender = string.Empty;

	static string currentScreen = GameScreen.SPLASH_SCREEN;

	public static string CurrentScreen
	{
		get
		{
			return currentScreen;
		}
		set
		{
			string previous = currentScreen;
			currentScreen = value;
			switch (value)
			{
			case GameScreen.SPLASH_SCREEN:
				Splash.Show();
				Audio.PlayIntroMusic();
				break;
			case GameScreen.GAME_SCREEN:
				Cat.StartTheGame();
				HUD.Show();
				Audio.PlayBGMusic();
				break;
			case GameScreen.HOW_TO_PLAY_SCREEN:
				CurrentScreenObj = HowToPlay;
				HowToPlay.Show();
				break;
			case GameScreen.LEADER_BOARD_SCREEN:
				CurrentScreenObj = Leaderboard;
				if (previous == GameScreen.LEADER_BOARD_SCREEN_FB)
				{
					// Connect has just logged the player in: register, then load the boards once
					Leaderboard.FetchData();
					((BaseScreen)Leaderboard).Show();
				}
				else
				{
					Leaderboard.Show();
				}
				break;
			case GameScreen.LEADER_BOARD_SCREEN_FB:
				CurrentScreenObj = LeaderboardFB;
				LeaderboardFB.Show();
				break;
			case GameScreen.GAME_OVER_SCREEN:
				EndScreen.Show();
				break;
			}
		}
	}
}
