/*
 * Death poses are shown as a brief effect. At Start, each transform in Poses has its local
 * position, rotation, scale and child mesh renderers recorded, and every pose is hidden. ShowMouse
 * restores one pose's recorded position and rotation and shows it. FixedUpdate then animates that
 * pose in two phases and hides it again, returning to the idle state of currentIndex -1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one pose's starting transform values and the renderers that are toggled to show or hide
/// it.
/// </summary>
public class DeathPoseObj
{
	public Vector3 defaultPosition;
	public Quaternion defaultRotation;
	public Vector3 defaultScale;
	public MeshRenderer[] meshRenderer;
}

public class DeathPoseScript : MonoBehaviour {
	
	public List<Transform> Poses;

	/// <summary>
	/// -1 means no pose is playing, and FixedUpdate returns at once.
	/// </summary>
	int currentIndex=-1;
	/// <summary>
	/// Drives both phases: from 0 to 1 at rate 5 (about 0.2 s), the scale grows from 2.4 to 2.5;
	/// from 1 to 3.5 at rate 2 (about 1.25 s), the pose sinks.
	/// </summary>
	float lerpIndex=1;

	List<DeathPoseObj> posesRenderers = new List<DeathPoseObj>();

	// Use this for initialization
	void Start () {
		
		for(int i=0;i<Poses.Count;i++){
			DeathPoseObj obj = new DeathPoseObj();
			obj.meshRenderer = Poses[i].GetComponentsInChildren<MeshRenderer>();
			obj.defaultPosition = Poses[i].localPosition;
			obj.defaultRotation = Poses[i].localRotation;
			obj.defaultScale = Poses[i].localScale;
			posesRenderers.Add(obj);
		}
		
		for(int i=0;i<posesRenderers.Count;i++)
			for(int j=0;j<posesRenderers[i].meshRenderer.Length;j++)
				posesRenderers[i].meshRenderer[j].enabled=false;
	}
	
	void FixedUpdate () {
		
		if(currentIndex<0)return;

		if(lerpIndex<1){
			lerpIndex+= Time.deltaTime * 5f;
			Poses[currentIndex].localScale = Vector3.Lerp(Vector3.one*2.4f,Vector3.one*2.5f, lerpIndex);
		}
		else{
			lerpIndex+= Time.deltaTime * 2f;
			// Moves the pose down along the up axis of the camera attached to this GameObject, at
			// 0.1 units per second.
			Poses[currentIndex].position -= camera.transform.up * Time.deltaTime*0.1f;
			
			if(lerpIndex>3.5f){
				for(int i=0;i<posesRenderers[currentIndex].meshRenderer.Length;i++)
					posesRenderers[currentIndex].meshRenderer[i].enabled=false;

				currentIndex=-1;
			}
		}
	}

	/// <summary>
	/// index must be a valid index into Poses; only position and rotation are restored, because the
	/// scale is set by the first phase of FixedUpdate.
	/// </summary>
	public void ShowMouse(int index){

		// A pose still showing is hidden before the new one starts.
		if(currentIndex>=0)
			for(int i=0;i<posesRenderers[currentIndex].meshRenderer.Length;i++)
				posesRenderers[currentIndex].meshRenderer[i].enabled=false;

		currentIndex = index;
		lerpIndex = 0;

		Debug.Log("MouseDPose "+ Poses[currentIndex].position + " "+posesRenderers[currentIndex].defaultPosition );
		Poses[currentIndex].localPosition = posesRenderers[currentIndex].defaultPosition;
		Poses[currentIndex].localRotation = posesRenderers[currentIndex].defaultRotation;
		
		for(int i=0;i<posesRenderers[currentIndex].meshRenderer.Length;i++)
			posesRenderers[currentIndex].meshRenderer[i].enabled=true;
	}

}
