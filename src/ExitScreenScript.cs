/*
 * Handles Escape: from the how-to-play and leaderboard screens it returns to the splash screen,
 * from game over to the main menu, and elsewhere it freezes time and enables the child dialog
 * images collected in Start. Yes goes to the main menu during play and quits otherwise; No hides
 * the dialog and resumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitScreenScript : MonoBehaviour {
	// Use this for initialization
	private RawImage[] dialogImages;
	void Start () {
		dialogImages = GetComponentsInChildren<RawImage>();
		for (int i = 0; i < dialogImages.Length; i++) {
			dialogImages [i].enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GameStats.CurrentScreen == "HOW_TO_PLAY_SCREEN" || GameStats.CurrentScreen == "LEADER_BOARD_SCREEN" || GameStats.CurrentScreen == "LEADER_BOARD_SCREEN_FB") {
				GameStats.CurrentScreenObj.Hide();
				GameStats.CurrentScreen = "SPLASH_SCREEN";
			} else if (GameStats.CurrentScreen == "GAME_OVER_SCREEN") {
				GameStats.resetScript.ShowMainMenu ();
			} else {
				for (int i = 0; i < dialogImages.Length; i++) {
					dialogImages [i].enabled = true;
					Time.timeScale = 0;
				}
			}
		}
	}
	public void OnYesBtnCLicked() {
		if(GameStats.CurrentScreen == "GAME_SCREEN") {
			for (int i = 0; i < dialogImages.Length; i++) {
				dialogImages [i].enabled = false;
			}
			GameStats.pause.OnMainMenu ();
		}else {
			Application.Quit();
		}
	}
	public void OnNoBtnCLicked() {
		for (int i = 0; i < dialogImages.Length; i++) {
			dialogImages [i].enabled = false;
		}
		if(GameStats.CurrentScreen == "GAME_SCREEN") {
			GameStats.pause.Resume();
		}else {
			// Outside the game screen time is restored directly, without the pause countdown.
			Time.timeScale = 1.0f;
		}
	}
}
