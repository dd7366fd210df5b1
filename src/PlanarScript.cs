using UnityEngine;

public class PlanarScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Empty; the component currently does nothing per frame.
	/// </summary>
	void FixedUpdate ()
	{
	
	}
}
