using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the side toggle buttons and wires no events itself.
/// </summary>
public class ToggleBtnContainerScript : MonoBehaviour {

	public ToggleBtnScript[] ToggleButtonsList;

	// Use this for initialization
	void Start () {
	
	}
}
