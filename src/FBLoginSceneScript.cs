/*
 * Initializes the Facebook SDK, logs the user in if needed and stores the user id in
 * GameStats.FB_ID, then requests the profile and friends list, retrying failed requests. Escape
 * hides the SDK plugin object, keeping it in GameStats, and loads scene index 1.
 */
using UnityEngine;
using Facebook;

public class FBLoginSceneScript : MonoBehaviour {
	int apiErrors;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake() {
		FB.Init(SetInit, OnHideUnity);
	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			GameObject fb_plugin = GameObject.Find ("UnityFacebookSDKPlugin");
			if (fb_plugin != null) {
				GameStats.FB_Plugin = fb_plugin;
				fb_plugin.SetActive (false);
			}
			Application.LoadLevel(1);
		}
	}
	
	void SetInit() {
		Debug.Log ("FB Init");
		if(FB.IsLoggedIn) {
			Debug.Log ("FB LOGGED IN");
			
		}else {
			FBLogin();
		}
	}
	
	
	
	/// <summary>
	/// The SDK reports whether the game is visible; time is frozen while it is hidden.
	/// </summary>
	private void OnHideUnity(bool isGameShown) {
		Debug.Log("OnHideUnity");
		if(!isGameShown){
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
		}
	}
	
	void FBLogin() {
		FB.Login("user_about_me", AuthCallBack);
	}
	
	void AuthCallBack(FBResult result) {
		
		if(FB.IsLoggedIn) {
			Debug.Log ("FB LOG IN Worked "+FB.UserId);
			GameStats.FB_ID = FB.UserId;
			
			// Resets the failure count read by APICallback, which stops re-requesting on the third
			// error.
			apiErrors = 0;
			FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, APICallback);
			string url = " http://fb-service.example/fb_application/dingdong/service.php";
			WWWForm form = new WWWForm();
			form.AddField( "name", "Test" );
			form.AddField("var2", "value2");
			
		}else {
			Debug.Log ("FB Logged In Failed");
		}
	}
	
	
	void APICallback(FBResult result) {
		if(result.Error != null) {
			Debug.Log ("APICallback ERROR");
			// The profile is asked for again at most twice.
			if(++apiErrors >= 3)
				return;
			FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, APICallback);
			return;
		}
		
		Debug.Log (" JSON "+result.Text);
	}
}
