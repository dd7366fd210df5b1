/*
 * Moves the game camera in FixedUpdate through a fixed order of states. After the cat dies only
 * the shake runs. Before the game starts it orbits the cat for the splash, then a one-time intro
 * swoop plays. Afterwards it blends between a behind framing and a side framing whenever
 * IsSideView flips. Live states place the camera from target.PositionForCamera and the target's
 * axes, smoothed with Lerp and Slerp, while Shake and UpdateShake jitter it around a captured
 * pose.
 */
using UnityEngine;

public class CameraDO
{
	public float CameraDistance, UpDistance,FOV;
	public Vector3 DirectionVector;
	
	public CameraDO() { }
	/// <summary>
	/// Takes UpDistance before CameraDistance, so in Start (5, -2, forward) means 5 up and 2 behind
	/// the target.
	/// </summary>
	public CameraDO(float UpDistance,float CameraDistance,  Vector3 DirectionVector, float FOV)
	{
		this.CameraDistance = CameraDistance;
		this.UpDistance = UpDistance;
		this.DirectionVector = DirectionVector;
		this.FOV = FOV;
	}
}


public class CameraScript : MonoBehaviour, IReset
{
	public static CameraScript instance;
	public static Transform CameraObj;
	
	public CatScript target;
	
	/// <summary>
	/// Blend from 0 to 1 shared by the splash, the intro and the view switches; each picks it up
	/// where the previous state left it.
	/// </summary>
	float transitionFactor;
	bool isSideView;
	bool isCatBlink;
	SkinnedMeshRenderer catRenderer;
	CameraDO sideView,perspectiveView;
        
	private float yCamerePosition = 0;
	float waitAfterDead;
	
	bool isReverseSplash = false;
	
	private float shake_decay,shake_intensity;
	private Vector3 originPosition;
	private Quaternion originRotation;	
	private bool isShakeStarted;
	
	void Start()
	{
		Debug.Log("Screen Width "+Screen.width);
		perspectiveView = new CameraDO(5.0f, -2.0f, Vector3.forward, 80);
		sideView = new CameraDO(8.0f, 15.0f, Vector3.right, 80);
		
		catRenderer = GameStats.Cat.CatMeshRenderer;
	}
	
	void Awake()
	{
		instance = this;
		CameraObj = this.transform;
		SetAspectRatio();
	}
	
	/// <summary>
	/// Sets the viewport width to (screen height / width) / (9 / 16) and centres it: at 2560x1080
	/// that is 0.421875 / 0.5625 = 0.75 wide starting at x = 0.125, and at 1920x1080 it is full
	/// width.
	/// </summary>
	void SetAspectRatio()
	{
		float wantedAspectRatio = 9f / 16;
		
		float currentAspectRatio = (float)Screen.height / (float)Screen.width;
		float viewportWidth = currentAspectRatio / wantedAspectRatio;
				
		Camera camera = GetComponent<Camera>();
		Rect newRect = camera.rect;
		newRect.height = 1f;
		newRect.width = viewportWidth;
		newRect.y = 0;
		newRect.x = (1f - viewportWidth) / 2;
				
		camera.rect = newRect;
	}
	
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
			Shake(0.15f, 0.005f);
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		if (isShakeStarted)
		{
			UpdateShake();
		}
		
		// After death only the shake is updated, once a step; GameOverTransition is not called
		// here.
		if (!target.IsAlive)
		{
			// With no shake active, this call only re-enables the cat renderer.
			if (!isShakeStarted)
				UpdateShake();
			return;
		}
		else if (!CatScript.isGameStarted)
		{
			SplashScreen();
			return;
		}
		else if (isIntro)
		{
			introTransition();
			
			return;
		}
		
		if (isSideView)
		{
			switchToSideView();
		}
		else
		{
			switchToPerspective();
		}
		
	}
	
	/// <summary>
	/// Waits 40 calls, then lowers yCamerePosition by 0.15 per call until it passes -10 (67 calls),
	/// which raises the look-at point about 10 units above lastPtToLookAt.
	/// </summary>
	void GameOverTransition()
	{
		if (waitAfterDead < 40)
		{
			waitAfterDead++;
			return;
		}
		
		if (yCamerePosition > -10)
		{
			yCamerePosition -= 0.15f;
		}
		
		transform.LookAt(lastPtToLookAt - new Vector3(0, yCamerePosition, 0));
	}
	
	Vector3 lastPtToLookAt = Vector3.zero;
	
	float currentRight = -5.25f;
	float targetRight = -4.5f;
	
	/// <summary>
	/// Reset to 0 at each splash turn and raised by 0.075 per second up to 0.7, so each sweep eases
	/// in from a standstill.
	/// </summary>
	float speedResumeFactor = 1f;
	
	void SplashScreen()
	{
		if ((!isReverseSplash && transitionFactor < 1) || (isReverseSplash && transitionFactor > 0))
		{			
			transitionFactor += (isReverseSplash ? -0.65f : 0.75f) * Time.deltaTime * 0.7f * speedResumeFactor;
			
			if(speedResumeFactor < 0.7f)
			{
				speedResumeFactor += Time.deltaTime * 0.075f;
            }
		}
		else
		{
			isReverseSplash = !isReverseSplash;
			
			speedResumeFactor = 0;
			
			// Only the end being headed toward is re-rolled; at the turn its Lerp weight is near
			// zero, so the camera does not jump.
			if (isReverseSplash)
			{
				currentRight = UnityEngine.Random.Range(-9f, -4f);
			}
			else
			{
				targetRight = UnityEngine.Random.Range(-9f, -4f);
			}
		}
		
		Vector3 vector = target.PositionForCamera + target.transform.up * Mathf.Lerp(2f, 1.25f, transitionFactor) +
		(target.transform.right * Mathf.Lerp(currentRight, targetRight, transitionFactor));
		transform.position = vector;
		transform.LookAt(target.PositionForCamera );
	}
	
	private bool isIntro = true;
	
	/// <summary>
	/// At 0.0075 per step a full run from 0 takes 134 steps, moving dest from 10 up and 10 behind
	/// to the perspective framing of 5 up and 2 behind.
	/// </summary>
	private void introTransition()
	{
		if (transitionFactor < 1)
		{
			transitionFactor += 0.0075f;
		}
		else
		{
			isIntro = false;
		}
		
		Vector3 dest = target.PositionForCamera + target.transform.up * Mathf.Lerp(10, perspectiveView.UpDistance, transitionFactor) +
				Vector3.Slerp(target.transform.forward * -10, target.transform.forward*perspectiveView.CameraDistance, transitionFactor);//perspective view
		
		
		if (transitionFactor < 0.1f)
		{
			transform.position = dest;
		}
		
		transform.position = Vector3.Lerp(transform.position, dest, Time.deltaTime * 5f); 
		
		transform.LookAt( target.PositionForCamera +  target.transform.forward *5);
		
	}
	
	/// <summary>
	/// Runs in two halves driven by transitionFactor × 2, then (transitionFactor − 0.5) × 2, so
	/// 0.75 is halfway through the second half; the path swings from ahead to the right side, then
	/// to behind.
	/// </summary>
	private void introTransition1()
	{
		if (transitionFactor < 1)
		{
			transitionFactor += 0.0075f;
		}
		else
		{
			isIntro = false;
		}
		
		Vector3 dest;
		
		if (transitionFactor < 0.5)
		{
			
			dest = target.PositionForCamera + target.transform.up * Mathf.Lerp(5, 10, transitionFactor * 2) +
				Vector3.Slerp(target.transform.forward * 10, target.transform.right * 15, transitionFactor * 2) ; //perspective view
				
		}
		else
		{
			dest = target.PositionForCamera + target.transform.up * Mathf.Lerp(10, 7, (transitionFactor - 0.5f) * 2) +
				Vector3.Slerp(target.transform.right * 20, target.transform.forward * -7, (transitionFactor - 0.5f) * 2) ; //perspective view
		}
		
		if (transitionFactor < 0.1f)
		{
			transform.position = dest;
		}
		
		transform.position = Vector3.Lerp(transform.position, dest, Time.deltaTime * 5f); 
		
		transform.LookAt( target.PositionForCamera +  target.transform.forward *5);
		
	}
	
	/// <summary>
	/// Only a change restarts the blend, at 0.15; setting the current value again leaves it
	/// running.
	/// </summary>
	public bool IsSideView
	{
		get { return isSideView; }
		set
		{
			if (value != isSideView)
			{
				transitionFactor = 0.15f;
				isSideView = value;
			}
		}
	}
	
	/// <summary>
	/// The far plane grows by 2 per step up to 170, and the blend gains 0.02 per step, so from 0.15
	/// it finishes in 43 steps. Offsets are multiplied by the target's rotation so the framing
	/// turns with the target.
	/// </summary>
	private void switchToSideView()
	{
		if (GetComponent<Camera>().farClipPlane < 170)
		GetComponent<Camera>().farClipPlane += 2;
		
		if (transitionFactor < 1)
			transitionFactor += 0.02f;
		
		//Position
		Vector3 vector = target.PositionForCamera + target.transform.up * Mathf.Lerp(perspectiveView.UpDistance , sideView.UpDistance , transitionFactor)  +
		Vector3.Slerp(target.transform.rotation* (perspectiveView.DirectionVector * perspectiveView.CameraDistance), target.transform.rotation*(sideView.DirectionVector * sideView.CameraDistance), transitionFactor);
		
		transform.position = Vector3.Lerp(transform.position, vector, Time.deltaTime*2);
		
		//Rotaion;		
		Vector3 pt = target.PositionForCamera + target.transform.forward * Mathf.Lerp(5f ,10, transitionFactor);
		Quaternion rot = Quaternion.LookRotation((pt - transform.position).normalized);
		transform.rotation =  Quaternion.Slerp(transform.rotation,rot, Time.deltaTime * 10);
	}
	
	
	/// <summary>
	/// Mirrors switchToSideView: the far plane shrinks toward 90, the position follows five times
	/// faster, and the aim point is kept in lastPtToLookAt.
	/// </summary>
	private void switchToPerspective()
	{
		if (GetComponent<Camera>().farClipPlane > 90)
			GetComponent<Camera>().farClipPlane -= 2;
		
		if (transitionFactor < 1)
			transitionFactor += 0.02f;
		
		//Position
		Vector3 vector = target.PositionForCamera + target.transform.up * Mathf.Lerp(sideView.UpDistance, perspectiveView.UpDistance, transitionFactor) +
		Vector3.Slerp(target.transform.rotation*(sideView.DirectionVector * sideView.CameraDistance), target.transform.rotation*(perspectiveView.DirectionVector * perspectiveView.CameraDistance), transitionFactor);
		
		transform.position = Vector3.Lerp(transform.position, vector, Time.deltaTime*10);
		
		//Rotaion;		
		lastPtToLookAt = target.PositionForCamera + target.transform.forward * Mathf.Lerp(15,5, transitionFactor);
		Quaternion rot = Quaternion.LookRotation((lastPtToLookAt - transform.position).normalized);
		transform.rotation =  Quaternion.Slerp(transform.rotation,rot, Time.deltaTime * 10);
	}
	
	/// <summary>
	/// Ignored while the intro is pending, so a repeated Reset does nothing. isSideView is set on
	/// the field so the property does not move transitionFactor to 0.15.
	/// </summary>
	public void Reset()
	{
		if (isIntro)
		{
			Debug.Log("MULTI RESET ERROR");
			return;
		}
		
		Debug.Log("CameraScript.Reset()");
		
		isShakeStarted = false;
		waitAfterDead = 0;
		
		transitionFactor = 0f;
		
		isIntro = true;
		
		lastPtToLookAt = Vector3.zero;
		
		isSideView = false;
		
		transform.position = new Vector3(-1.8f,9.22f,-0.4f);
		transform.rotation = Quaternion.Euler(new Vector3(20,90f,-9));
    }
	
	/// <summary>
	/// Re-centres on Shake's captured pose each step. Intensity drops by decay × Time.deltaTime ×
	/// 100, so (0.15, 0.005) at a 0.02 s step ends after 15 steps.
	/// </summary>
	void UpdateShake()
	{
		if (shake_intensity > 0f)
		{
			transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(originRotation.x + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
				originRotation.y + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
				originRotation.z + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
				originRotation.w + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f);
			shake_intensity -= (shake_decay * Time.deltaTime * 100f);
			
			if (isCatBlink)
			{
				// Range(0, 4) yields 0 to 3, and even values show the cat, so it is visible on
				// about half the steps.
				catRenderer.enabled = UnityEngine.Random.Range(0, 4) % 2 == 0;
			}
			
		}
		else
		{
			isShakeStarted = false;
			catRenderer.enabled = true;
		}
	}
	
	public void Shake(float intensity = 0.08f, float decay = 0.01f, bool isCatBlink = false)
	{
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = intensity;
		shake_decay = decay;
		this.isCatBlink = isCatBlink;
		
		isShakeStarted = true;
	}
}
