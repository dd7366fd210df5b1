using UnityEngine;

/// <summary>
/// Marks a transform as a point of a TrackTest track; parent is the TrackTest that gathered it.
/// </summary>
public class TrackPointTransform : MonoBehaviour
{
	public TrackTest parent;
}
