/*
 * Menu screens use this base to hide and show themselves by setting their CanvasGroup alpha and
 * toggling every RawImage, Image and VerticalLayoutGroup found under the object. Subclasses call
 * Hide in their own Start and change GameStats.CurrentScreen when they are left.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseScreen : MonoBehaviour {
	private RawImage[] rawImages;

	public BaseScreen() {
	}

	void Start ()
	{

	}
	
	// Call to hide menu screen
	public void Hide() {
		// Alpha is set to zero first. The child components are looked up again on every call, so
		// the current children are what get disabled.
		GetComponent<CanvasGroup>().alpha = 0;
		rawImages = GetComponentsInChildren<RawImage>();
		for (int i = 0; i < rawImages.Length; i++) {
			rawImages[i].enabled = false; 
		}

		Image[] images = GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++) {
			images[i].enabled = false; 
		}
		
		VerticalLayoutGroup[] buttons = GetComponentsInChildren<VerticalLayoutGroup>();
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].enabled = false; 
		}
	}
	
	// Call to show menu screen
	public void Show(float alpha = 1) {
		// The same three component kinds are switched back on before alpha is set. Alpha defaults
		// to 1 for fully opaque, and a smaller value leaves the screen partly faded.
		rawImages = GetComponentsInChildren<RawImage>();
		for (int i = 0; i < rawImages.Length; i++) {
			rawImages[i].enabled = true; 
		}
		
		Image[] images = GetComponentsInChildren<Image>();
		for (int i = 0; i < images.Length; i++) {
			images[i].enabled = true; 
		}
		
		VerticalLayoutGroup[] buttons = GetComponentsInChildren<VerticalLayoutGroup>();
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].enabled = true; 
		}
		
		GetComponent<CanvasGroup>().alpha = alpha;
	}

	void Update ()
	{

	}
}
