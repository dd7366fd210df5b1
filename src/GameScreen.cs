/// <summary>
/// The names of the game's screens; GameStats.CurrentScreen holds one of them.
/// </summary>
public class GameScreen
{
	public const string SPLASH_SCREEN = "SPLASH_SCREEN";
	public const string GAME_SCREEN = "GAME_SCREEN";
	public const string HOW_TO_PLAY_SCREEN = "HOW_TO_PLAY_SCREEN";
	public const string LEADER_BOARD_SCREEN = "LEADER_BOARD_SCREEN";
	public const string LEADER_BOARD_SCREEN_FB = "LEADER_BOARD_SCREEN_FB";
	public const string GAME_OVER_SCREEN = "GAME_OVER_SCREEN";
}
