using System.Collections.Generic;
using UnityEngine;

/*
 * This script assumes TrackPointTransform exists as a component on a transform object.
 * Then, it will create list of transforms for all child track points.
 * 
 * using List<Transform> allows users to later drag and drop TrackPointTransform
 * into position in the heirarchy to reduce blank game-objects for track points
 */
public class TrackTest : MonoBehaviour {
	
	public float gap = 5f;
	private List<Transform> points = new List<Transform>();

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Fills the list only while it is empty, so it works as a lazy init from the editor.
	/// </summary>
	private void SetTrackPoints() {

		//Only do this when we have no points ready (use as init)

		if(points.Count == 0){
			//Set the points!
			Component[] points_in_children = this.GetComponentsInChildren<TrackPointTransform>();

			for(int i = 0; i < points_in_children.Length; i++) {
				//Add transform to list.
				points.Add(((TrackPointTransform)points_in_children[i]).transform);

				//Now parent ourselves.
				((TrackPointTransform)points_in_children[i]).parent = this;
			}
		}
	}

	void OnDrawGizmos() {
		
		// Called on every gizmo pass so the list fills itself in the editor without Play.
		SetTrackPoints ();

		//Debug Only:
		//Highlights Transforms and removes them if they are missing in the hierarchy (such as TrackPoints)
		for(int i = 0; i < points.Count; i++) {
			Gizmos.color = Color.yellow;

			// Removes one missing point per pass and stops drawing; more are cleared on later
			// passes.
			if(points[i] == null) {
				points.RemoveAt(i);
				break;
			}
			if(i == 0) { continue; }

			//Draw the track of the line.
			Gizmos.DrawLine(points[i - 1].position, points[i].position);
			// The rotation's right vector is the sideways direction of this segment.
			Vector3 direction = Quaternion.LookRotation((points[i].position - points[i - 1].position).normalized) * Vector3.right;
			// Side rails sit gap units left and right of the centre line, e.g. gap 5 puts them 10
			// apart.
			Vector3 f0 = points[i - 1].position + (direction * gap);
			Vector3 f1 = points[i].position + (direction * gap);
			Vector3 f2 = points[i - 1].position - (direction * gap);
			Vector3 f3 = points[i].position - (direction * gap);
			Gizmos.DrawLine(f0, f1);
			Gizmos.DrawLine(f2, f3);

			if(i >= 2) {
				//Then we need to draw something to best match the mid-point of the track.
				//Prev direction of track.
				direction = Quaternion.LookRotation((points[i - 1].position - points[i - 2].position).normalized) * Vector3.right;
				Vector3 prev_vec_a = points[i - 2].position + (direction * gap);
				Vector3 prev_vec_b = points[i - 1].position + (direction * gap);
				
				//Present direction of track.
				direction = Quaternion.LookRotation((points[i].position - points[i - 1].position).normalized) * Vector3.right;
				Vector3 pres_vec_a = points[i - 1].position + (direction * gap);
				Vector3 pres_vec_b = points[i].position + (direction * gap);
				
				//Now we have 2 vectors pointing (primary track layer)
				Gizmos.color = Color.red;
				f2 = points[i - 1].position - (direction * gap);
				f3 = points[i].position - (direction * gap);

				//Calculate Intersection lines:
				Vector3 intersection = Vector3.zero;
				Vector3 normal_A = (prev_vec_b - prev_vec_a);
				Vector3 normal_B = (pres_vec_b - pres_vec_a);

				// The second line starts 500 units back along the current segment so a corner
				// before its start can still be found.
				bool intersects = LineLineIntersection(out intersection, prev_vec_a, normal_A * 500, pres_vec_a - normal_B.normalized * 500, normal_B * 1000);
				
				// On a miss the intersection stays at the origin and is drawn green there.
				if(intersects == false) { Gizmos.color = Color.green; }
				Gizmos.DrawSphere(intersection, 2);
				Gizmos.DrawLine(prev_vec_a, prev_vec_a + (normal_A * 500));
				Gizmos.color = Color.blue;
				Gizmos.DrawLine(pres_vec_a - normal_B.normalized * 500, pres_vec_a + normal_B * 1000);
				
				
				
			}
			
		}
		
	}
	
	public void AddCameraPoint(Transform t) {
		
		// With two or more points, the new point goes 5 units past the last one along the last
		// segment; otherwise it keeps its position.
		if(points.Count >= 2) {
			//Do this to position the point where we expect it to be.			
			t.position = points[points.Count-1].position + ((points[points.Count-1].position - points[points.Count-2].position).normalized * 5);
		}
		points.Add(t);
		t.parent = transform;
		// Requires a TrackPointTransform on t.
		t.GetComponent<TrackPointTransform>().parent = this;
	}
	
	/// <summary>
	/// Only refills the list when it is empty.
	/// </summary>
	public void Reset() {
		SetTrackPoints();
	}

	/// <summary>
	/// Gets the intersection of two lines
	/// </summary>
	/// <returns><c>true</c>, if intersection is valid, <c>false</c> otherwise.</returns>
	/// <param name="intersection">Intersection.</param>
	/// <param name="linePoint1">Line point1.</param>
	/// <param name="lineVec1">Line vec1.</param>
	/// <param name="linePoint2">Line point2.</param>
	/// <param name="lineVec2">Line vec2.</param>
	public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2){
		intersection = Vector3.zero;
		
		Vector3 lineVec3 = linePoint2 - linePoint1;
		// Parallel lines give a zero cross product, so s becomes NaN and the range test fails,
		// returning false.
		Vector3 crossVec1and2 = Vector3.Cross(lineVec1, lineVec2);
		Vector3 crossVec3and2 = Vector3.Cross(lineVec3, lineVec2);
		
		float planarFactor = Vector3.Dot(lineVec3, crossVec1and2);
		
		//is coplanar, and not parallel
		if (planarFactor >= 0.00001f || planarFactor <= -0.00001f)
			return false;
		
		float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;
		// s in 0..1 limits the hit to the span of lineVec1 from linePoint1.
		if (s >= 0.0f && s <= 1.0f)
		{
			intersection = linePoint1 + (lineVec1 * s);
			return true;
		}

		return false;
	}
	
}
