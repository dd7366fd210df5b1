using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON; // for JSON

public class LeaderboardParentScript : BaseScreen 
{
	public LeaderboardScript Leaderboard;

	public LeaderboardParentScript() {}

	void Start () 
	{
		Hide ();

		// An empty FB_ID means no login, so no request is sent.
		if (GameStats.FB_ID != String.Empty)
		{
			RegisterUser ();
			LeaderboardService ();
		}
	}

	public void FetchData()
	{
		if (GameStats.FB_ID != String.Empty)
		{
			RegisterUser ();
			LeaderboardService ();
		}
	}
	
	void Update () 
	{
		
	}	
	
	public void OnBackBtnTouched()
	{
		if(GameStats.CurrentScreen == GameScreen.LEADER_BOARD_SCREEN)
		{
			Hide();
			GameStats.CurrentScreen = GameScreen.SPLASH_SCREEN;
		}
	}

	/// <summary>
	/// Because this uses new rather than override, the refresh happens only when Show is called
	/// through this type. A call through a BaseScreen reference runs only the base Show.
	/// </summary>
	public new void Show(float alpha = 1)
	{
		base.Show (alpha);
		if (GameStats.FB_ID != String.Empty)
		{
			LeaderboardService ();
		}
	}

	public void RegisterUser()
	{
		string url = "http://api.game-studio.example/user_add.php";
		WWWForm form = new WWWForm();
		form.AddField("fb_id", GameStats.FB_ID.ToString());
		form.AddField("name", GameStats.FB_Name); 
		form.AddField("gender", GameStats.FB_Gender); 

		Debug.Log ("FB_ID " + GameStats.FB_ID.ToString() + " Name " + GameStats.FB_Name + " Gender " + GameStats.FB_Gender);		
		
		WWW w = new WWW(url, form);
		StartCoroutine(RegisterUserData(w));
	}
	
	IEnumerator RegisterUserData(WWW www)
	{
		// Yielding the WWW suspends the coroutine until the request finishes, so error and data
		// are read only after it completes.
		yield return www;
		
		if (www.error == null)
		{
			var obj = JSON.Parse (www.data);
			// The score_data value is read here only for logging.
			int score = obj ["score_data"].AsInt;

			Debug.Log ("RegisterUserData: " + www.data + "\nSCORE " + score);
		}
		else
		{
			Debug.Log("WWW Error: "+ www.error);
		}			
	}

	public void LeaderboardService()
	{
		string url = "http://api.game-studio.example/check.php";
		WWWForm form = new WWWForm();		
		// The report field is always sent, while fb_id is added only when known. Only with fb_id
		// does the reply get read for that player's score under score.score.
		form.AddField("report", "report"); 
		if (GameStats.FB_ID != String.Empty)
		{
			form.AddField("fb_id", GameStats.FB_ID);
		}

		WWW w = new WWW(url, form);
		StartCoroutine(LeaderboardData(w));
	}
	
	IEnumerator LeaderboardData(WWW www)
	{
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: With FB_ID " + www.data);
			var obj = JSON.Parse (www.data);

			if (GameStats.FB_ID != String.Empty)
			{
				int score = obj ["score"]["score"].AsInt;

				Debug.Log ("CURRENT SCORE " + score + " SCORE ON DEVICE " + BestScore.Score);
				// A server score below the device best, for example 120 against 150, causes 150 to
				// be saved. An equal or higher server score leaves things unchanged.
				if (BestScore.Score > score)
				{
					GameStats.EndScreen.SaveScore (BestScore.Score);
				}
			}

			Debug.Log ("weeklyData " + obj ["week"]["data"].ToString());
			// The week, monthly and all_time entries are each expected to hold a data array that
			// is passed on to Leaderboard.
			JSONArray weeklyData = obj["week"]["data"].AsArray;
			JSONArray monthlyData = obj["monthly"]["data"].AsArray;
			JSONArray allTimeData = obj["all_time"]["data"].AsArray;

			Leaderboard.SetWeeklyData(weeklyData);
			Leaderboard.SetMonthlyData(monthlyData);
			Leaderboard.SetAllTimeData(allTimeData);
		}
		else 
		{
			Debug.Log("WWW Error: "+ www.error);
		}				
	}
}
