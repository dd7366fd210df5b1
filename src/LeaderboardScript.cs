/*
 * Shows up to 20 leaderboard rows built from one of three score lists (all-time, monthly, weekly)
 * filled from SimpleJSON arrays. Only the all-time setter redraws at once; monthly and weekly data
 * appear when their toggle button raises its selection event. Every redraw goes through
 * GenerateLeaderboard, which destroys the rows it made before and clones the LeaderboardBar
 * template for each entry of whichever list currentList points to.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;

public class LeaderboardScript : MonoBehaviour {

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

		// This runs before currentList is reassigned below, so it draws what currentList holds
		// now: an empty list unless all-time data already arrived.
		GenerateLeaderboard();

		AllTimeBtn.ButtonSelectedEvent += new ToggleBtnScript.OnButtonSelected(OnToggleButtonSelected);
		MonthlyBtn.ButtonSelectedEvent += new ToggleBtnScript.OnButtonSelected(OnToggleButtonSelected);
		WeeklyBtn.ButtonSelectedEvent += new ToggleBtnScript.OnButtonSelected(OnToggleButtonSelected);

		currentList = allTimeList;

	}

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

	public void SetAllTimeData(JSONArray arr){

		if(arr == null) return;

		allTimeList = new List<LeaderboardDO>();
		for(int i = 0; i < arr.Count; i++){
			LeaderboardDO docu = new LeaderboardDO();
			docu.name = arr[i]["name"];
			// int.Parse throws on score text that is not an integer, which stops the whole update;
			// a valid "0042" is stored as "42".
			docu.score = int.Parse(arr[i]["score"]).ToString();
			allTimeList.Add(docu);
		}

		currentList = allTimeList;
		GenerateLeaderboard();
	}

	public void SetMonthlyData(JSONArray arr){

		if(arr == null) return;

		// A fresh list is assigned, so a board already showing monthly data keeps the previous
		// list until the Monthly button is pressed again.
		monthlyList = new List<LeaderboardDO>();
		for(int i = 0; i < arr.Count; i++){
			LeaderboardDO docu = new LeaderboardDO();
			docu.name = arr[i]["name"];
			docu.score = int.Parse(arr[i]["score"]).ToString();
			monthlyList.Add(docu);
		}
	}

	public void SetWeeklyData(JSONArray arr){

		// This is cleared before the null check, so a null array empties the weekly data, while
		// the other two setters keep their old lists.
		weeklyList = new List<LeaderboardDO>();

		if(arr == null) return;

		for(int i = 0; i < arr.Count; i++){
			LeaderboardDO docu = new LeaderboardDO();
			docu.name = arr[i]["name"];
			docu.score = int.Parse(arr[i]["score"]).ToString();
			weeklyList.Add(docu);
		}
	}

	
	public void GenerateLeaderboard(){
		
		for(int i = 0; i < leaderboardFieldsList.Count; i++){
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
			// Height 30 is scaled by how much the width changed on parenting: a 200-wide template
			// that becomes 400 wide gets a minimum height of 60.
			rect.GetComponent<LayoutElement>().minHeight = Mathf.Abs((30 * newV.x)/v.x);

			leaderboardFieldsList.Add(trans);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
