/*
 * Toggles background music from a button, using the button's current texture as the on/off state.
 * Any texture other than VolumeOnTexture counts as off, so pressing turns the music on.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeButtonScript : MonoBehaviour
{
	public Transform VolumeBtn;
	public AudioScript audio;
	public Texture VolumeOnTexture, VolumeOffTexture;
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void OnVolumeOnBtnPressed()
	{
		if (VolumeBtn.GetComponent<RawImage>().texture == VolumeOnTexture)
		{
			VolumeBtn.GetComponent<RawImage>().texture = VolumeOffTexture;
			audio.MuteBGMusic = true;
		}
		else
		{
			VolumeBtn.GetComponent<RawImage>().texture = VolumeOnTexture;
			audio.MuteBGMusic = false;
		}
	}
}
