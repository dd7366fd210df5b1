/*
 * Once the cat comes within 15 units of this object, four UI arrow images are created on the
 * shared canvas, each rotated to point diagonally. On every fixed step after that, each arrow is
 * placed on screen around the object. Each arrow's position comes from a world point offset from
 * above the object along the camera's right and up axes. That point is projected to the viewport
 * and converted to canvas coordinates. DestroyArrows removes the images when the owner is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArrowsScript : MonoBehaviour {
	
	public Canvas canvas ;
	public Texture ArrowTexture;
	public Image ArrowImage;
	/// <summary>
	/// Set once the arrows exist; from then on FixedUpdate only repositions them.
	/// </summary>
	bool bArrowAdded;

	List<GameObject> arrowsList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		canvas = GameStats.canvas;
		
	}
	
	void FixedUpdate () {
		if(!bArrowAdded){
			if(Vector3.Distance(transform.position, GameStats.Cat.transform.position) < 15.0f){
				bArrowAdded=true;
				// Four calls give four arrows, and AddArrows picks each one's rotation from how
				// many are already in the list.
				for(int i=0;i<4;i++)AddArrows(transform);
			}
		}
		else UpdatePosition();
	}
	public void AddArrows(Transform target){
		Image image = (Image)Instantiate(ArrowImage);
		GameObject obj = image.gameObject;
		image.transform.SetParent(canvas.transform);
		// Scale grows with screen width; for example, an 800-pixel-wide screen gives a scale of 2.
		image.transform.localScale = Vector3.one * Screen.width/400;
		arrowsList.Add(obj);
		
		// Rotations follow list order so each arrow matches its corner in UpdatePosition: index 0
		// upper right, 1 upper left, 2 lower right, 3 lower left.
		if(arrowsList.Count==1){
			arrowsList[arrowsList.Count-1].transform.rotation = Quaternion.Euler(0,0,-45);
		}
		else if(arrowsList.Count==2){
			arrowsList[arrowsList.Count-1].transform.rotation = Quaternion.Euler(0,0,45);
		}
		else if(arrowsList.Count==3){
			arrowsList[arrowsList.Count-1].transform.rotation = Quaternion.Euler(0,0,225);
		}
		else if(arrowsList.Count==4){
			arrowsList[arrowsList.Count-1].transform.rotation = Quaternion.Euler(0,0,135);
		}
	}
	
	void UpdatePosition(){
		for(int i=0;i<arrowsList.Count;i++){
			RectTransform arrow = arrowsList[i].GetComponent<RectTransform>();
			RectTransform canvas = this.canvas.GetComponent<RectTransform>();

			float width = 0.07032349f * canvas.rect.width ;
			float height = 0.5f * width;

			Vector3 target     = Vector3.zero;
			Transform camTransform = GameStats.CamScript.transform;
			// Corner points are built around a spot 1.5 units above the object along the camera's
			// up axis.
			Vector3 catCamPos = transform.position + camTransform.up*1.5f;
			float planeY=0.5f;
			
			if(i==0){
				target = catCamPos + camTransform.right*planeY+camTransform.up*planeY;   
			}
			else if(i==1){
				target = catCamPos - camTransform.right*planeY+camTransform.up*planeY;
			}
			else if(i==2){
				target = catCamPos + camTransform.right*planeY-camTransform.up*planeY;
			}
			else if(i==3){
				target = catCamPos - camTransform.right*planeY-camTransform.up*planeY;
			}
			
			Vector2 cameraPos =  GameStats.CamScript.camera.WorldToViewportPoint(target);
			// Viewport coordinates (0 to 1) become offsets from the canvas centre; for example, a
			// canvas 800 wide with viewport x of 0.75 gives 600 - 400 = 200.
			Vector2 arrowHandlePos = new Vector2(((cameraPos.x * canvas.sizeDelta.x)-(canvas.sizeDelta.x *0.5f))  , ((cameraPos.y * canvas.sizeDelta.y)- (canvas.sizeDelta.y*0.5f)));
			arrow.anchoredPosition = arrowHandlePos;
		}
	}
	
	public void DestroyArrows(){
		Debug.Log("DestroyArrows");
		// The images are destroyed, but their entries stay in arrowsList.
		for(int i=0;i<arrowsList.Count;i++){
			Destroy(arrowsList[i].gameObject);
		}
	}
}
