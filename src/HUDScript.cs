/*
 * Game HUD panel that starts invisible and offset 100 units right; Show makes it visible and it
 * slides back to its original position, and once the current screen leaves GAME_SCREEN it is
 * hidden and offset again. Setters write distance, bubble and kill counts to their labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDScript : MonoBehaviour {
	public Text DistanceTxt;
	public Text BubblesTxt;
	public Text KillsTxt;
	public GameObject PauseScreen;
	private Vector3 defaultPosition;
	private bool isShown;
	// Use this for initialization
	void Start () {
		GetComponent<CanvasGroup>().alpha = 0;
		defaultPosition = GetComponent<RectTransform>().position;
		GetComponent<RectTransform>().position = defaultPosition + new Vector3(100, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate () {
		if (isShown) {
			// Lerps toward the home position by a fraction of the remaining distance each step, so
			// movement eases out.
			GetComponent<RectTransform>().position = Vector3.Lerp(GetComponent<RectTransform>().position, defaultPosition, Time.deltaTime * 5f);
		}
		if (GameStats.CurrentScreen != "GAME_SCREEN" && isShown) {
			isShown = false;
			GetComponent<CanvasGroup>().alpha = 0;
			GetComponent<RectTransform>().position = defaultPosition + new Vector3(100, 0, 0);
		}
	}

	public void Show() {
		GetComponent<CanvasGroup>().alpha = 1;
		isShown = true;
		GameStats.Hud3D.Show(true);
	}
	
	public int Distance {
		set {
			DistanceTxt.text = value.ToString("F0")+" M";
		}
	}
	public int Bubbles {
		set {
			BubblesTxt.text = value.ToString("F0");
		}
	}
	public int Kills {
		set {
			KillsTxt.text = value.ToString("F0");
		}
	}
}
