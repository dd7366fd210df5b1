/*
 * Slides the menu panel toward x = Screen.width + its width whenever GameStats.CurrentScreen is
 * not SPLASH_SCREEN. While on the splash screen, it eases the panel back to its start position
 * after Show. The hand cursor and bold style mark the button at currentBtnIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashScript : MonoBehaviour
{
	
	public RawImage HandCursor;
	public Text StartBtn, HowToPlayBtn, LeaderBoardBtn;
	public Canvas canvas;
	
	
	Vector3 defaultPosition;
	
	int currentBtnIndex;
	bool isMoved;
	float lerpFactor = 1f;
	List<Text> buttons = new List<Text>();
	
	// Use this for initialization
	void Start()
	{
		defaultPosition = GetComponent<RectTransform>().position;
		
		buttons.Add(StartBtn);
		buttons.Add(HowToPlayBtn);
		buttons.Add(LeaderBoardBtn);
		
		
		// Puts the cursor half a button height below the current button's position.
		HandCursor.rectTransform.position = new Vector2(HandCursor.rectTransform.position.x, buttons[currentBtnIndex].rectTransform.position.y - buttons[currentBtnIndex].rectTransform.rect.height / 2);
	}
	
	void FixedUpdate()
	{
		if (GameStats.CurrentScreen != "SPLASH_SCREEN")
		{
			if (Mathf.Abs(GetComponent<RectTransform>().position.x - Screen.width - GetComponent<RectTransform>().rect.width) > 4f)
				GetComponent<RectTransform>().position = Vector3.Lerp(GetComponent<RectTransform>().position, new Vector2(Screen.width + GetComponent<RectTransform>().rect.width, GetComponent<RectTransform>().position.y), Time.deltaTime * 5);
			
			return;
		}
		
		// lerpFactor climbs by 2.5 per second, so the return takes about 0.4 s; Lerp clamps at 1,
		// so the last step lands exactly on defaultPosition.
		if (lerpFactor < 1f)
		{
			lerpFactor += Time.deltaTime * 2.5f;
			GetComponent<RectTransform>().position = Vector3.Lerp(GetComponent<RectTransform>().position, defaultPosition, lerpFactor);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	

	
	void BoldifyCurrentButton()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			buttons[i].fontStyle = FontStyle.Normal;
		}
		
		buttons[currentBtnIndex].fontStyle = FontStyle.Bold;
	}
	
	public void Show()
	{
		// Restarts the return only when the panel is more than 1 unit away.
		if (Vector3.Distance(defaultPosition, GetComponent<RectTransform>().position) > 1)
			lerpFactor = 0;
	}
	
	public void OnLikeButtonClicked()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudioPage");
	}
}
