/*
 * A 3D mesh is placed in world space over a UI element and spun, with its face and side materials
 * swapped once per turn. Start hides the renderers, places the object from TargetObj through
 * BaseCamera's viewport, and applies the first material pair. FixedUpdate turns the object and
 * lets the speed and scale raised by MoveFast fall back. isChanged latches so each revolution
 * triggers exactly one material swap.
 */
using UnityEngine;

public class HUD3D : MonoBehaviour 
{
	public RectTransform TargetObj;
	public Camera BaseCamera;
	public Material[] Materials;
	public Material[] SideMaterials;
	public Transform[] Faces;
	public Transform[] Sides;

	private float speed = 1f;
	private Vector3 DefaultScale;
	private int currMatIndex = 0;
	private MeshRenderer[] renderers;
	private bool isChanged = false;

	void Start () 
	{
		renderers = transform.GetComponentsInChildren<MeshRenderer>();
		Show (false);
		SetPosition ();
		for (int i = 0; i < 2; i++) 
		{
			// Only the first two Faces and Sides entries are set. Each index used in Materials
			// also indexes SideMaterials.
			Faces[i].renderer.material = Materials[currMatIndex];
			Sides[i].renderer.material = SideMaterials[currMatIndex];
		}

		DefaultScale = transform.localScale;
	}

	public void Show(bool value)
	{
		for (int i = 0; i < renderers.Length; i++) 
		{
			renderers[i].enabled = value;
		}
	}

	public void SetPosition()
	{
		Canvas cvs = GameStats.canvas;
		RectTransform cvs_rect = cvs.GetComponent<RectTransform>();
		
		// Dividing a canvas position by the canvas size gives a viewport fraction, with x shifted
		// 100 units left first. For example, x of 500 on an 800-wide canvas gives 0.5. A depth of
		// 1 puts the object one unit in front of the camera.
		float normalizedX = (TargetObj.position.x - 100) / cvs_rect.sizeDelta.x;
		float normalizedY = TargetObj.position.y / cvs_rect.sizeDelta.y; 
		 
		Vector3 newPosition = BaseCamera.ViewportToWorldPoint(new Vector3(normalizedX, normalizedY, 1));
		transform.position = newPosition;
	}
	
	void FixedUpdate () 
	{
		transform.Rotate(new Vector3(0, -Time.deltaTime * 150 * speed, 0));

		// After MoveFast sets speed to 3, it drops by 2 per second, so it is back near 1 in about
		// a second. Because the check comes before the subtraction, it can end slightly below 1.
		if (speed > 1) 
		{
			speed -= Time.deltaTime * 2f;
		}

		if (transform.localScale.x > DefaultScale.x) 
		{
			transform.localScale -= (Vector3.one * Time.deltaTime * 2f);
		}

		// The negative rotation makes y count down. When y crosses below 90 the materials swap,
		// and the latch only clears once y has wrapped past 0 to above 270.
		float angle = transform.rotation.eulerAngles.y % 360;
		if (!isChanged && angle < 90)
		{
			isChanged = true;

			currMatIndex++;
			if (currMatIndex > Materials.Length - 1)
			{
				currMatIndex = 0;
			}


			for (int i = 0; i < 2; i++)
			{
				Faces[i].renderer.material = Materials[currMatIndex];
				Sides[i].renderer.material = SideMaterials[currMatIndex];
			}
		}
		else if (isChanged && angle > 270)
		{
			isChanged = false;
		}
	}

	public void MoveFast() 
	{
		speed = 3f;
		transform.localScale = DefaultScale * 1.15f;
	}
}
