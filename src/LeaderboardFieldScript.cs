/*
 * Binds one leaderboard row to its UI texts. Setting Score writes both the score and its shadow so
 * they stay matched, while reading returns only the main text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardFieldScript : MonoBehaviour {
	public Text NameText;
	public Text ScoreText;
	public Text ScoreTextShadow;

	public LeaderboardFieldScript() {}

	void Start ()
	{

	}

	public string Name {
		get 
		{
			return NameText.text;
		}
		set 
		{
			NameText.text = value;
		}
	}

	public string Score {
		get
		{
			return ScoreText.text;
		}
		set
		{
			ScoreText.text = ScoreTextShadow.text = value;
		}

	}

	void Update ()
	{

	}
}
