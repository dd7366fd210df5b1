using UnityEngine;

public class RestartBtnScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Both buttons act only on the game over screen; taps elsewhere are ignored.
	/// </summary>
	public void OnResetButtonTouched() {
		if (GameStats.CurrentScreen == "GAME_OVER_SCREEN") {
			GameStats.resetScript.Reset();
		}
	}
	
	public void OnMainMenuButtonTouched() {
		if (GameStats.CurrentScreen == "GAME_OVER_SCREEN") {
			GameStats.resetScript.ShowMainMenu();
		}
	}
}
