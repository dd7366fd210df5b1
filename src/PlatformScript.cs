/*
 * A track segment keeps a Track bound to its transform. Start or Construct rebuilds the track's
 * point lists from the tagged child chains, so PlatformsManager can read the points right after
 * Instantiate. Once isDone is set, FixedUpdate waits until the cat is more than 10 units from the
 * last centre point and then destroys the platform. OnDrawGizmos draws the centre, right and left
 * lanes in red in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlatformScript : MonoBehaviour {

	
	public bool isDone = false;
	public Track track = new Track();
	
	public GameObject coin;
	public bool isPerspective = true;
	Queue<Transform> coinsQueue;
	
	void Start(){
		track.Parent = transform;
		track.Update();
	}
	
	/// <summary>
	/// Lets a caller run Start immediately after instantiating, before Unity would call it.
	/// </summary>
	public void Construct(){
		Start();
	}

	public void setupCoins(Transform platform){
		float coin = Random.Range(0,2);
		float x = 0;
		if(coin == 0){x =7;}else if(coin == 1){x-=7;}
	}
	
	
	void FixedUpdate(){
		if(isDone){
			// Needs at least one centre point on the track.
			float dist = Vector3.Distance(track.Spheres[track.Spheres.Count-1].transform.position, CatScript.instance.transform.position);
			if(dist > 10){
				isDone = false;
				Destroy();
			}
		}
	}
	
	public void removeCoins(){
	}
	
	public void AddPoint(){
		track.Parent = transform;
		track.addPoint();
	}
	
	public void MatchLastPointOrientation(){
		track.MatchLastPointOrientation();
	}
	
	void OnDrawGizmos(){
		
		// Rebinding each draw means the lanes show up in edit mode without Start having run.
		track.Parent = transform;
		track.Update();
		
		Gizmos.color = Color.red;
		
		if(track.Spheres.Count > 1)
			for (int i = 0; i < track.Spheres.Count-1; i++) {
				Gizmos.DrawLine(track.Spheres[i].transform.position,track.Spheres[i+1].transform.position);
				Gizmos.DrawLine(track.SpheresR[i].transform.position,track.SpheresR[i+1].transform.position);
				Gizmos.DrawLine(track.SpheresL[i].transform.position,track.SpheresL[i+1].transform.position);
			}
	}
	
	void OnCollisionEnter(Collision _other)
	{
		if(_other.gameObject.GetComponent<CatScript>())
		{
		}
	}
	
	void OnCollisionExit(Collision _other)
	{
		if(_other.gameObject.GetComponent<CatScript>())
		{
		}
	}
	
	/// <summary>
	/// Children are destroyed from the highest index downward, then the platform object itself.
	/// </summary>
	public void Destroy(){
		int childCount = transform.childCount;
		for(int i = childCount-1; i >0; i--)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
		Destroy(transform.gameObject);
	}
}
