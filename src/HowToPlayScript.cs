/*
 * This screen is hidden at start, and its back button returns to the splash screen only while it
 * is the current screen.
 */
using UnityEngine;

public class HowToPlayScript : BaseScreen 
{
	public HowToPlayScript() {}

	void Start () 
	{
		Hide ();
	}

	void Update () 
	{

	}

	public void OnBackBtnTouched()
	{
		if(GameStats.CurrentScreen == GameScreen.HOW_TO_PLAY_SCREEN)
		{
			Hide();
			GameStats.CurrentScreen = GameScreen.SPLASH_SCREEN;
		}
	}
}
