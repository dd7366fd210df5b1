using UnityEngine;

/// <summary>
/// Empty component; it adds no behaviour to the object it sits on.
/// </summary>
public class PlatformTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
