using UnityEngine;
using UnityEngine.UI;

public class BestScoreUI : MonoBehaviour {
	public Text ScoreText;
	public Text ShadowText;

	// Use this for initialization
	void Start () {
		// Subscribe before showing the stored value so later improvements also reach both labels.
		BestScore.BestScoreEvent += OnBestScoreChanged;
		ShadowText.text = ScoreText.text = BestScore.Score.ToString();
	}
	
	
	private void OnBestScoreChanged (int score) {
		ShadowText.text = ScoreText.text = score.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
