/*
 * Makes a group of radio-style buttons: selecting one raises ButtonSelectedEvent, which the other
 * buttons subscribed to in Start, so they deselect. Each change swaps the RawImage between the
 * selected and default textures.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleBtnScript : MonoBehaviour {
	public delegate void OnButtonSelected(Object sender);
	public OnButtonSelected ButtonSelectedEvent;

	public bool DefaultButton;
	private bool selected;
	public Texture DefaultTexture;
	public Texture SelectedTexture;
	public ToggleBtnScript[] OtherButtons;
	// Use this for initialization
	void Start () {
		for(int i = 0; i < OtherButtons.Length; i++) {
			OtherButtons[i].ButtonSelectedEvent += OnOtherButtonSelected;
		}

		if (DefaultButton) {
			Selected = true;
		}
	}

	private void OnOtherButtonSelected(Object sender) {
		Selected = false;
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnTouch() {
		// Touching a selected button does nothing, so a touch can only select, never deselect.
		if (selected) {
			return;
		}
		Selected = !Selected;
	}

	public bool Selected {
		get {
			return selected;
		}
		set {
			selected = value;
			if (selected && ButtonSelectedEvent != null) {
				ButtonSelectedEvent(this);
			}

			RawImage img = GetComponent<RawImage>();
			img.texture = selected ? SelectedTexture : DefaultTexture;
		}
	}
}
