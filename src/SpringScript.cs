/*
 * Pulses the spring's height and launches a cat or mouse that enters its trigger in the same lane
 * by setting JumpVector to (0, JumpFactor, 0).
 */
using UnityEngine;

public class SpringScript : MonoBehaviour
{

	public int LaneIndex;
	private Vector3 defaultScale;
    public float JumpFactor = 2.5f;
	private float yResizeDir = 1;
    
	// Use this for initialization
	void Start ()
	{
		defaultScale = transform.localScale;
	}
	
	/// <summary>
	/// Scale y moves 1.5 × the starting height per second and reverses above the start or below 70%
	/// of it.
	/// </summary>
	void FixedUpdate()
	{
		if(transform.localScale.y > defaultScale.y)
		{
			yResizeDir = -1;
		}
		else if(transform.localScale.y < defaultScale.y * 0.7f)
		{
			yResizeDir = 1;
		}
		
		transform.localScale += new Vector3(0, defaultScale.y * (Time.deltaTime * 1.5f) * yResizeDir, 0);
	}
	
	void OnTriggerEnter(Collider collider)
	{	 		
		if(collider.tag == "Cat")
		{
			if(collider.GetComponent<CharacterScript>().currentTrackIndex == LaneIndex)
            {
                // The cat goes through CatScript.JumpVector so its jump animation is also set.
                collider.GetComponent<CatScript>().JumpVector = new Vector3(0, JumpFactor, 0);
			}
		}
		else if(collider.tag == "Mouse")
		{
			if(collider.GetComponent<CharacterScript>().currentTrackIndex == LaneIndex)
            {
                collider.GetComponent<CharacterScript>().JumpVector = new Vector3(0, JumpFactor, 0);
            }
		}
		
	}
}
