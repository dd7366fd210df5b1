/*
 * Keeps three chains of marker GameObjects (centre, right and left) under a parent transform. Each
 * point is parented to the previous point in its chain, so local positions are offsets from the
 * point before. addPoint appends one point to each chain. Update trims the chains to a common
 * valid length and, if they are empty, rebuilds them from the parent's tagged children; in play
 * mode it works only on its first call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Track{
	
	private Transform parent;
	private List<Vector3> points = new List<Vector3>();
	private List<GameObject> spheres = new List<GameObject>();
	private List<GameObject> spheresR = new List<GameObject>();
	private List<GameObject> spheresL = new List<GameObject>();
	
	private bool firstrun = true;
	
	/// <summary>
	/// Adds the given transform and then follows first children downward, since each chain is
	/// nested one point inside the next.
	/// </summary>
	public void reset(Transform sphere, List<GameObject> list)
	{
		list.Add(sphere.gameObject);
		
		while(sphere.childCount>0)
		{
			sphere = sphere.GetChild(0).transform;
			list.Add(sphere.gameObject);
		}
	}
	
	public void addPoint()
	{
		GameObject g = new GameObject();
		g.AddComponent<TrackPointerGizmo>();
		g.AddComponent<TrackPointer>();
		g.name = "TrackPointCenter";
		g.gameObject.tag = "Track1";
		
		if(spheres.Count == 0)
		{
			g.transform.parent = parent; 
		}
		else
			g.transform.parent = spheres[spheres.Count-1].transform;

		if(spheres.Count == 0)
		{
			// The first centre point is 1 unit above the parent, the second 10 units forward of
			// the first, and each later one 5 units along the world direction of the last segment.
			g.transform.localPosition = new Vector3(0,1,0);
		}
		else if(spheres.Count == 1)
		{
			g.transform.localPosition = new Vector3(0,0,1)*10.0f;
		}
		else{
			
			Vector3 direction = spheres[spheres.Count-1].transform.position - spheres[spheres.Count-2].transform.position;
			direction = direction.normalized;
			g.transform.localPosition = direction * 5.0f;
		}
		
		spheres.Add(g);
		
		g = new GameObject();
		g.name = "TrackPointRight";
		g.AddComponent<TrackPointerGizmo>();
		g.AddComponent<TrackPointer>();
		
		if(spheresR.Count == 0)
			g.transform.parent = parent; 
		else
			g.transform.parent = spheresR[spheresR.Count-1].transform;
		
		g.gameObject.tag = "TrackR";
		
		// The first right point is 0.2 units right of the centre point; later ones copy the centre
		// point's local offset, so each keeps the same step from its predecessor.
		if(spheresR.Count == 0)
			g.transform.localPosition = spheres[spheres.Count-1].transform.localPosition + new Vector3(0.2f,0,0);
		else
			g.transform.localPosition = spheres[spheres.Count-1].transform.localPosition;
		
		spheresR.Add(g);
		
		g = new GameObject();
		g.name = "TrackPointLeft";
		g.AddComponent<TrackPointerGizmo>();
		g.AddComponent<TrackPointer>();
		
		if(spheresL.Count == 0)
			g.transform.parent = parent; 
		else
			g.transform.parent = spheresL[spheresL.Count-1].transform;
		
		g.gameObject.tag = "TrackL";
		
		if(spheresL.Count == 0)
			g.transform.localPosition = spheres[spheres.Count-1].transform.localPosition + new Vector3(-0.2f,0,0);
		else
			g.transform.localPosition = spheres[spheres.Count-1].transform.localPosition;
		
		spheresL.Add(g);
	}
	
	public void Update(){
		// Outside play mode, such as for editor gizmos, every call rebuilds.
		if (Application.isPlaying && !firstrun)
			return;
		firstrun = false;	
		
		
		// size is the length of the longest chain.
		int size = spheres.Count;
		
		if(spheresR.Count > size)
			size = spheresR.Count;
		if(spheresL.Count > size)
			size = spheresL.Count;
		for(int i = 0;i<size; i++)
		{
			// At the first index where any chain is short or an entry is gone, every point from
			// there on in all three chains is removed from the top down; for example, centre 5 and
			// right 4 trims centre index 4.
			if(i>=spheres.Count || i>=spheresR.Count || i>=spheresL.Count || spheres[i] == null || spheresR[i] == null || spheresL[i] == null )
			{
				for(int j = size-1; j>=i; j--)
				{
					if(j<spheres.Count)
					{
						if(spheres[j])
							GameObject.DestroyImmediate(spheres[j]);
						spheres.RemoveAt(j);
					}
					if(j<spheresR.Count)
					{
						if(spheresR[j])
							GameObject.DestroyImmediate(spheresR[j]);
						spheresR.RemoveAt(j);
					}
					if(j<spheresL.Count)
					{
						if(spheresL[j])
							GameObject.DestroyImmediate(spheresL[j]);
						spheresL.RemoveAt(j);
					}
				}
				break;
			}
		}
		
		// Empty chains are rebuilt from the parent's direct children by tag.
		if(Spheres.Count == 0)
		{
			foreach (Transform item in parent)
			{
				if(item.gameObject.tag == "Track1")
					reset(item,spheres);
				else if(item.gameObject.tag == "TrackR")
					reset(item,spheresR);
				else if(item.gameObject.tag == "TrackL")
					reset(item,spheresL);
			}
		}
	}
	
	public void MatchLastPointOrientation(){
		
		if(spheres.Count == 1)
		{
			// A single centre point gets right and left points 0.2 units to each side; with more
			// points, the last right and left points copy the last centre offset.
			spheresR[0].transform.localPosition = spheres[0].transform.localPosition + new Vector3(0.2f,0,0);
			spheresL[0].transform.localPosition = spheres[0].transform.localPosition + new Vector3(-0.2f,0,0);
		}
		else if(spheres.Count > 1){
			spheresR[spheresR.Count-1].transform.localPosition = spheres[spheres.Count-1].transform.localPosition ;
			spheresL[spheresL.Count-1].transform.localPosition = spheres[spheres.Count-1].transform.localPosition ;
		}
	}
	
	public List<Vector3> Points
	{
		get{return points;}
	}
	
	public List<GameObject> Spheres
	{
		get{return spheres;}
	}
	public List<GameObject> SpheresR
	{
		get{return spheresR;}
	}
	public List<GameObject> SpheresL
	{
		get{return spheresL;}
	}
	
	public Transform Parent
	{
		get{return parent;}
		set{parent = value;}
	}
}
