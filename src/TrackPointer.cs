/*
 * Marks one point on a track whose later points are nested first children. It holds jump force,
 * speed and view, and can copy them along the chain in either direction. In the editor it draws a
 * sphere at the point and, when enabled, a preview of the jump arc toward the next point.
 */
using UnityEngine;
public class TrackPointer : MonoBehaviour {
 
	public const string PERSPECTIVE_VIEW = "PRESPECTIVE_VIEW";
	public const string SIDE_VIEW = "SIDE_VIEW";
	public string view = PERSPECTIVE_VIEW;
	public float speed = 0.7f;

	private float jumpForce;

	public float JumpForce {
	    get {
	        return jumpForce;
	    }
	    set {
			jumpForce = value;
	    }
	}

	// Optional interface for editor positioning settings of trajectory forward
	private bool editorJumpInterface;
	private float editorJumpTrajectoryPosition;
	public bool EditorJumpInterface {
	    get {
	        return editorJumpInterface;
	    }
	    set {
			editorJumpInterface = value;
	    }
	}

	public float EditorJumpTrajectoryPosition {
	    get {
	        return editorJumpTrajectoryPosition;
	    }
	    set {
			// Fraction of the way from this point to its first child where the previewed jump
			// starts.
			editorJumpTrajectoryPosition = Mathf.Clamp (value, 0, 1);
	    }
	}
 
	void Start() {
	    
	}
	
	void Update() {
	    
	}
	
	/// <summary>
	/// Walks down the first-child chain, copying jump force, speed and view to each TrackPointer,
	/// and stops at the first child without one, or at the end of the chain.
	/// </summary>
	public void ApplySettingsToAllForwards() {
		
		// Recursively set following
		
		Transform t = transform.childCount > 0 ? transform.GetChild(0) : null;
		while (t) {
			TrackPointer tr = t.GetComponent(typeof(TrackPointer)) as TrackPointer;
			if(tr == null) {
				break;
			}
			tr.jumpForce = jumpForce;
			tr.speed = speed;
			tr.view = view;
			t = t.childCount > 0 ? t.GetChild(0) : null;
		}
	}
	
	/// <summary>
	/// Climbs the parents until one has no TrackPointer; unlike the forward pass, this does not
	/// copy view.
	/// </summary>
	public void ApplySettingsToAllBackwards() {
		
		// Recursively set with preceeding
		
		Transform t = transform.parent;
		while (t) {
			TrackPointer tr = t.GetComponent(typeof(TrackPointer)) as TrackPointer;
			if(tr == null) {
				break;
			}
			tr.jumpForce = jumpForce;
			tr.speed = speed;
			t = t.parent;
		}
		
	}
	
	void  OnDrawGizmos() {
		
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, 1);
		
		if (editorJumpInterface && transform.childCount > 0) {
			
			Vector3 playerVelocity = (transform.GetChild(0).position - transform.position).normalized;
			float verticalSpeed = jumpForce;
			
			playerVelocity += (playerVelocity + new Vector3(0, jumpForce, 0)) * speed;
			playerVelocity.y = -1;
			
			Gizmos.color = Color.green;
			Vector3 prev = transform.position + (transform.GetChild(0).position - transform.position) * editorJumpTrajectoryPosition;
			// Runs about 2*jumpForce/0.05 steps, for example 40 with a force of 1. Falling below
			// this point's height ends it. A force of zero or less skips the loop.
			while (verticalSpeed > -jumpForce) {
				
				verticalSpeed -= 0.05f;
				prev += (playerVelocity + new Vector3(0, verticalSpeed, 0)) * speed;
				if (prev.y < transform.position.y) {
					verticalSpeed = -jumpForce;
				}
				Gizmos.DrawSphere(prev, 0.5f);
			}
			
		}
			
	}
	
	
	
}
