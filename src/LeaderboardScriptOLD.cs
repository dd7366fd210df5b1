/*
 * Parses leaderboard JSON text into three score lists (all-time, monthly, weekly) and draws up to
 * 20 rows from the one picked by the toggle buttons. Each setter reads the array under the "data"
 * key, and only the all-time setter redraws immediately. GenerateLeaderboard destroys the rows it
 * made last time and clones the LeaderboardBar template for each entry of currentList.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;

public class LeaderboardScriptOLD : MonoBehaviour {

	public LeaderboardFieldScript LeaderboardBar;

	public ToggleBtnScript AllTimeBtn;
	public ToggleBtnScript MonthlyBtn;
	public ToggleBtnScript WeeklyBtn;

	string[] namestr = new string[20];
	int[] scoresArr = new int[20];

	List<LeaderboardDO> allTimeList = new List<LeaderboardDO>();
	List<LeaderboardDO> monthlyList = new List<LeaderboardDO>();
	List<LeaderboardDO> weeklyList = new List<LeaderboardDO>();

	List<LeaderboardDO> currentList = new List<LeaderboardDO>(); //Defines which list should be used to generate board

	List<Transform> leaderboardFieldsList = new List<Transform>();

	// Use this for initialization
	void Start () {

		GenerateLeaderboard();

		AllTimeBtn.ButtonSelectedEvent += new ToggleBtnScript.OnButtonSelected(OnToggleButtonSelected);
		MonthlyBtn.ButtonSelectedEvent += new ToggleBtnScript.OnButtonSelected(OnToggleButtonSelected);
		WeeklyBtn.ButtonSelectedEvent += new ToggleBtnScript.OnButtonSelected(OnToggleButtonSelected);

		currentList = allTimeList;

	}

	/// <summary>
	/// All three buttons share this handler; the sender is matched by reference, and a sender
	/// matching none of them leaves the board as it is.
	/// </summary>
	void OnToggleButtonSelected(Object sender){ //One of the board filter buttons on the side was pressed
		if(sender == AllTimeBtn){
			Debug.Log("ALL_TIME_BTN");
			currentList = allTimeList;
			GenerateLeaderboard();
		}
		else if(sender == MonthlyBtn){
			Debug.Log("MONTHLY_BTN");
			currentList = monthlyList;
			GenerateLeaderboard();
		}
		else if(sender == WeeklyBtn){
			Debug.Log("WEEKLY_BTN");
			currentList = weeklyList;
			GenerateLeaderboard();
		}
	}

	public void SetAllTimeData(string data){

		var jsonData = JSON.Parse(data);
		// A missing "data" key, or one that is not an array, gives null here, and the setter
		// returns without touching the all-time list.
		JSONArray arr = jsonData["data"] as JSONArray;

		if(arr == null) return;

		allTimeList = new List<LeaderboardDO>();
		for(int i = 0; i < arr.Count; i++){
			LeaderboardDO docu = new LeaderboardDO();
			docu.name = arr[i]["name"];
			// The shown score is the parsed integer times 27, so a raw 15 is displayed as "405";
			// non-integer text makes int.Parse throw and aborts the update.
			docu.score = (int.Parse(arr[i]["score"])*27).ToString();
			allTimeList.Add(docu);
		}

		currentList = allTimeList;
		GenerateLeaderboard();
	}

	public void SetMonthlyData(string data){

		var jsonData = JSON.Parse(data);
		JSONArray arr = jsonData["data"] as JSONArray;

		if(arr == null) return;

		monthlyList = new List<LeaderboardDO>();
		for(int i = 0; i < arr.Count; i++){
			LeaderboardDO docu = new LeaderboardDO();
			docu.name = arr[i]["name"];
			docu.score = (int.Parse(arr[i]["score"])*27).ToString();
			monthlyList.Add(docu);
		}
	}

	public void SetWeeklyData(string data){

		var jsonData = JSON.Parse(data);
		JSONArray arr = jsonData["data"] as JSONArray;
		// This is emptied before the null check, so weekly text without a usable "data" array
		// clears the weekly rows instead of keeping the old ones.
		weeklyList = new List<LeaderboardDO>();

		if(arr == null) return;

		for(int i = 0; i < arr.Count; i++){
			LeaderboardDO docu = new LeaderboardDO();
			docu.name = arr[i]["name"];
			docu.score = (int.Parse(arr[i]["score"])*27).ToString();
			weeklyList.Add(docu);
		}
	}

	
	void GenerateLeaderboard(){

		for(int i = 0; i < leaderboardFieldsList.Count; i++){
			// Destroy takes effect at the end of the frame, but the list is replaced right away,
			// so the next redraw never touches these rows again.
			Destroy(leaderboardFieldsList[i].gameObject);
		}
		leaderboardFieldsList = new List<Transform>();

		float counter = currentList.Count;
		if(counter > 20){
			counter = 20;
		}

		for(int i = 0; i < counter; i++){
			Transform trans = Instantiate(LeaderboardBar.transform) as Transform;
			RectTransform rect = trans.GetComponent<RectTransform>();
			Vector2 v = rect.sizeDelta;

			rect.transform.SetParent(transform);
			rect.GetComponent<LeaderboardFieldScript>().Name = currentList[i].name;
			rect.GetComponent<LeaderboardFieldScript>().Score = currentList[i].score;
			Vector2 newV = rect.sizeDelta;
			// Height 30 is scaled by the width ratio after and before parenting: a template 200
			// wide that becomes 100 wide gets a minHeight of 15.
			rect.GetComponent<LayoutElement>().minHeight = Mathf.Abs((30 * newV.x)/v.x);

			leaderboardFieldsList.Add(trans);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
