/*
 * Facebook login runs before the leaderboard is shown. FBConnect starts the SDK, and
 * OnInitComplete logs in if needed. AuthCallBack then requests the profile, and APICallback stores
 * gender, full name and id in GameStats before switching to the leaderboard screen. apiErrors
 * counts failed profile requests for the current login.
 */
using UnityEngine;
using SimpleJSON; // for JSON

public class LeaderboardFBScript : BaseScreen {
	int apiErrors;

	public LeaderboardFBScript() {}

	void Start () 
	{
		Hide ();
	}
	
	void Update () 
	{
		
	}

	public void OnBackBtnTouched()
	{
		if(GameStats.CurrentScreen == GameScreen.LEADER_BOARD_SCREEN_FB)
		{
			Hide();
			GameStats.CurrentScreen = GameScreen.SPLASH_SCREEN;
		}
	}

	public void FBConnect() 
	{
		FB.Init(OnInitComplete, null);
	}

	void OnInitComplete() 
	{
		if (!FB.IsLoggedIn) 
		{
			FBLogin();
		}
	}

	void SetInit()
	{
		Debug.Log("FB Init");		
				
		if(FB.IsLoggedIn)
		{
			Debug.Log("FB LOGGED IN");
		}
		else
		{
			FBLogin ();
		}
	}
	
	void OnHideUnity(bool isGameShown) 
	{
		Debug.Log("OnHideUnity");
		
		if (!isGameShown) 
		{
			// A timeScale of 0 pauses time-based updates while the game is hidden, and 1 resumes
			// them.
			Time.timeScale = 0;
		} 
		else 
		{
			Time.timeScale = 1;
		}
	}
	
	void FBLogin()
	{
		FB.Login("user_about_me", AuthCallBack);
	}

	void AuthCallBack(FBResult result)
	{
		if (FB.IsLoggedIn) 
		{
			Debug.Log("FB LOG IN Worked " + FB.UserId);
			// The counter is reset so that each successful login gets a fresh set of retries.
			apiErrors = 0;
			FB.API("/me?fields=id,first_name,last_name,gender,friends.limit(100).fields(first_name,id)", 
			       Facebook.HttpMethod.GET,
			       APICallback,
			       null);
			
			string url = " http://web.game-studio.example/fb_application/dingdong/service.php";
			WWWForm form = new WWWForm();
			
			form.AddField("name", "Test");
			form.AddField("var2", "value2");
		}
		else 
		{
			Debug.Log("FB Logged In Failed");
		}
	}

	void APICallback(FBResult result)
	{		
		if (result.Error != null)
		{
			Debug.Log ("APICallback ERROR");
			// The profile is asked for again at most twice.
			if (++apiErrors >= 3)
				return;
			FB.API("/me?fields=id,first_name,last_name,gender,friends.limit(100).fields(first_name,id)", 
			       Facebook.HttpMethod.GET,
			       APICallback,
			       null);
			return;
		}
		Debug.Log(" JSON " + result.Text);
		var N = JSON.Parse(result.Text);
		
		GameStats.FB_Gender = N["gender"];
		// First and last name are joined with a single space.
		GameStats.FB_Name = N["first_name"] + " " + N["last_name"];
		GameStats.FB_ID = FB.UserId;

		// This screen is hidden only after the profile has been stored, so the leaderboard screen
		// sees the filled GameStats values.
		Hide ();
		GameStats.CurrentScreen = GameScreen.LEADER_BOARD_SCREEN;
	}		
}
