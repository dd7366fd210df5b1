/*
 * Steps a RawImage through CounterTextures: Show restarts at the first texture and each
 * ShowNextTexture call advances one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterScript : BaseScreen {
	public Texture[] CounterTextures;
	private int currentTextureIndex;
	// Use this for initialization
	void Start () {
		Hide();
	}

	public void Show() {
		Show(1.0f);
		Reset ();
		ShowNextTexture();
	}
	
	public void Reset() {
		currentTextureIndex = 0;
	}
	
	public void ShowNextTexture() {
		// Beyond the last texture the image stays unchanged.
		if (currentTextureIndex < CounterTextures.Length) {
			GetComponent<RawImage>().texture = CounterTextures[currentTextureIndex];
		}
		currentTextureIndex++;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
