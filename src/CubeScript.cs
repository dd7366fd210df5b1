using UnityEngine;

public class CubeScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionStay(Collision _other)
	{ 
	}

}
