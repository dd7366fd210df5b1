/*
 * Pauses play by freezing time and showing this screen, only on GAME_SCREEN and only when time
 * runs at normal speed. Resume hides it and runs a timed countdown on Counter before restoring
 * normal time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PauseScript : BaseScreen {
	public CounterScript Counter;
	// Use this for initialization
	void Start () {
		Hide();
	}
	
	void OnApplicationPause() {
		Pause();
	}
	
	public void Pause() {
		if (GameStats.CurrentScreen != "GAME_SCREEN") {
			return;
		}
		if(Time.timeScale == 1) {
			Time.timeScale = 0.0f;
			Show(1f);
			GetComponent<CanvasGroup>().alpha = 1f;

		}
		
		
		
	}
	public void OnMainMenu() {
		Hide();
		Time.timeScale = 1.0f;
		GameStats.resetScript.ShowMainMenu ();
	}
	public void Resume() {
		GetComponent<CanvasGroup>().alpha = 1f;
		// A tiny but nonzero scale keeps scaled time advancing; ResumePause waits 1 × 0.001 game
		// seconds, about one real second per counter step.
		Time.timeScale = 0.001f;
		StopCoroutine("ResumePause");
		StartCoroutine("ResumePause");
		Hide();
	
		
	}
	IEnumerator ResumePause() {
		Counter.Show();
		Debug.Log ("RESUMING 3");
		yield return new WaitForSeconds(1 * Time.timeScale);
		Counter.ShowNextTexture();
		Debug.Log ("RESUMING 2");
		yield return new WaitForSeconds(1 * Time.timeScale);
		Counter.ShowNextTexture();
		Debug.Log ("RESUMING 1");
		yield return new WaitForSeconds(1 * Time.timeScale);
		Debug.Log ("RESUMED GO!");
		Counter.ShowNextTexture();
		Time.timeScale = 1.0f;
		Counter.Hide();
		yield return null;
	}
}
