/*
 * Stores the best score in PlayerPrefs, replacing it only with a higher value and then notifying
 * BestScoreEvent subscribers.
 */
using UnityEngine;

public class BestScore : MonoBehaviour {
	public delegate void OnBestScoreChanged(int Score);
	private static string BEST_SCORE_KEY = "BEST_SCORE_KEY";
	public static OnBestScoreChanged BestScoreEvent;
	
	private static int score;
	// Use this for initialization
	void Start () {
		score = PlayerPrefs.GetInt(BEST_SCORE_KEY);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static int Score {
		get {
			return PlayerPrefs.GetInt(BEST_SCORE_KEY);
		}
		
		set {
			// Compared with the value cached in Start; lower or equal scores are ignored and raise
			// no event.
			if (value > score) {
				score = value;
				PlayerPrefs.SetInt(BEST_SCORE_KEY, score);
				if (BestScoreEvent != null) {
					BestScoreEvent(score);
				}
			}
		}
	}
}
