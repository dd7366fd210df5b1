/*
 * Menu button handlers that switch GameStats.CurrentScreen, each acting only while the splash
 * screen is shown.
 */
using UnityEngine;

public class UIButtonsScript : MonoBehaviour
{

	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
	
	public void OnButtonTouched()
	{
		
		if (GameStats.CurrentScreen == "SPLASH_SCREEN")
			GameStats.CurrentScreen = "GAME_SCREEN";
	}
	
	public void OnLeaderboardBtnTouched()
	{
		if (GameStats.CurrentScreen == "SPLASH_SCREEN")
		{
			// Picks LEADER_BOARD_SCREEN_FB or LEADER_BOARD_SCREEN depending on whether
			// GameStats.FB_ID is empty.
			if (GameStats.FB_ID == string.Empty)
				GameStats.CurrentScreen = "LEADER_BOARD_SCREEN_FB";
			else
				GameStats.CurrentScreen = "LEADER_BOARD_SCREEN";
		}
	}
	
	public void OnHowToPlayBtnTouched()
	{
		if (GameStats.CurrentScreen == "SPLASH_SCREEN")
			GameStats.CurrentScreen = "HOW_TO_PLAY_SCREEN";
	}
}
