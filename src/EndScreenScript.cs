/*
 * Drives the game-over screen: SetScore adds bubble and mouse bonuses, updates the best score and
 * posts the result when a Facebook id is set, and Show starts a fade through a black overlay.
 * While active, FixedUpdate runs that fade and counts the shown score up from zero as the bubble
 * count drops, mirroring text to optional shadow labels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndScreenScript : BaseScreen {
	public Text ScoreTxt;
	public Text ScoreShadowTxt;
	public Text BubbleTxt;
	public Text BubbleShadowTxt;
	public RawImage BlackScreen;
	private bool isScoreChanged;
	private int score;
	private int bubblesCount;
	private int currentScore;
	private int currentBubbleCount;
	private int waitCount;
	private bool blackout;
	private float blackoutIndex;
	private bool isActive;
	// Use this for initialization
	void Start () {
		Hide();
		BlackScreen.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	
	void FixedUpdate () {
		if (!isActive) {
			return;
		}

		// blackoutIndex gains half the step delta, so the fade lasts about two seconds: the
		// overlay fades in, then this screen appears and the overlay fades out.
		if (blackout && blackoutIndex < 1.0f) {
			blackoutIndex += Time.deltaTime * 0.5f;
			if (blackoutIndex < 0.5f) {
				BlackScreen.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, blackoutIndex * 2f);
			} else {
				GetComponent<CanvasGroup>().alpha = 1f;
				BlackScreen.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, blackoutIndex * 2f - 1f);
			}
		} else {
			blackout = false;
			blackoutIndex = 0;
		}
		if (isScoreChanged) {
			// Counters advance only on every second step.
			if(waitCount < 1) {
				waitCount++;
				return;
			}
			waitCount = 0;
			if (currentScore < score) {
				// Steps of score/30, at least 1: 900 rises by 30; an overshoot is set back to
				// score next update.
				int diff = Mathf.Max(1, score / 30);
				currentScore += diff;
			} else {
				currentScore = score;
			}
			// Bubbles drop only once the score reaches 45% of its total, by a fifteenth of the
			// start count; under 15 bubbles that step is 0.
			if (currentScore >= score * 0.45f && currentBubbleCount > 0) {
				int diff = bubblesCount / 15;
				currentBubbleCount -= diff;
			}
			ScoreTxt.text = currentScore.ToString("F0");
			if (ScoreShadowTxt != null) {
				ScoreShadowTxt.text = ScoreTxt.text;
			}
			BubbleTxt.text = "X " + (Mathf.Clamp(currentBubbleCount, 0, float.MaxValue).ToString("F0"));
			if (BubbleShadowTxt != null) {
				BubbleShadowTxt.text = BubbleTxt.text;
			}
		}
	}
	public void SetScore(int score, int bubblesCount, int miceKilled) {
		// 10 per bubble and 50 per mouse: 500 with 12 bubbles and 2 mice gives 720.
		score += (bubblesCount * 10 + miceKilled * 50);
		this.score = score;
		this.bubblesCount = currentBubbleCount = bubblesCount;
		currentScore = 0;
		BestScore.Score = this.score;
		isScoreChanged = true;

		if (GameStats.FB_ID != string.Empty) {
			SaveScore();
		}
	}
	
	
	public void SaveScore(int _score = -1) {
		string postURL = "http://api.game-scores.example/score.php";	
		WWWForm form = new WWWForm();
		form.AddField ("fb_id", GameStats.FB_ID.ToString ());
		if (_score > 0) {
			form.AddField ("score", _score);
		} else {
			form.AddField ("score", score);
		}
		Debug.Log ("FB_ID "+GameStats.FB_ID.ToString ()+" score "+score.ToString ());
		WWW www = new WWW (postURL, form);
		StartCoroutine (ScoreData (www));
	}
	
	IEnumerator ScoreData(WWW www) {
		yield return www;
		if (www.error == null) {
			Debug.Log ("ScoreData: " + www.data);
		} else {
			Debug.Log ("ScoreData Error: " + www.error);
		}
	}
	public void Show() {
		isActive = true;
		Show(1f);
		BlackScreen.enabled = true;
		BlackScreen.GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<CanvasGroup>().alpha = 0;
		BubbleTxt.text = ScoreTxt.text = string.Empty;
		if (ScoreShadowTxt != null) {
			ScoreShadowTxt.text = ScoreTxt.text;
		}
		if (BubbleShadowTxt != null) {
			BubbleShadowTxt.text = BubbleTxt.text;
		}
		blackoutIndex = 0;
		blackout = true;
	}
	
	public new void Hide() {
		isActive = false;
		GetComponent<CanvasGroup>().alpha = 0;
		base.Hide ();
		BlackScreen.enabled = false;
	}
}
