/*
 * Draws a red sphere at the point. For points tagged Track1 that have a child, it adds a yellow
 * 20-unit line across the track, at right angles to the direction of the first child.
 */
using UnityEngine;

public class TrackPointerGizmo : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
		
	void  OnDrawGizmos() {
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 1);
		
		if(transform.childCount > 0 && GetComponent<TrackPointer>().tag == "Track1" && transform.GetComponentInChildren<TrackPointer>() != null ) {
			Vector3 direction = (transform.GetChild(0).transform.position - transform.position).normalized;
			direction = Quaternion.LookRotation(direction) * Vector3.right;
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position - direction * 10, transform.position + direction * 10);
		}
	}
	
}
