/*
 * Base runner that follows lane point lists on the current platform, with empty virtual hooks that
 * subclasses override for animation, death, platform end, point view changes, jumps and outside
 * lane switches. All motion happens in FixedUpdate once CatScript.isGameStarted is set. It manages
 * jump speed and recovery from slowdown, plays a short lerp while a lane change is pending, and
 * otherwise moves the controller and runs TrackManagement. TrackManagement advances through the
 * points, detects a fall below the track and hands over to the next platform. Setting
 * currentTrackIndex calls switchLane, which queues the lerp target.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterScript : MonoBehaviour
{
	/// <summary>
	/// Copied from the local z position on each FixedUpdate that gets past the lane-change lerp.
	/// </summary>
	public float distanceTraveled;
	
	public GameObject currentPlatform;
	public GameObject PlatformManagerContainer;
	public CameraScript _camera;
	protected CharacterController characterController;
	protected bool isJump;
	protected bool isGlide;
	protected bool downPush;
	protected PlatformsManager platformManager;
	protected bool isLastTrackCountZero;

	protected Vector3 moveDirection;
	protected Vector3 moveVector;
	protected Vector3 jumpVector;

	protected int platformIndex;

	private float cameraPanningFactor;

	public int _currentTrackIndex = 1;
	/// <summary>
	/// The currentTrackIndex setter stores the old lane here, together with prevTrackPointers,
	/// before switching.
	/// </summary>
	private int prevTrackIndex = 1;

	protected List<GameObject> trackPointers;
	protected List<GameObject> prevTrackPointers;
	/// <summary>
	/// On landing jumpForwardSpeed is reset to this value, so a changed jump speed lasts only one
	/// jump.
	/// </summary>
	protected float defaultJumpForwardSpeed = 0.5f;
	public float jumpForwardSpeed = 0.5f;
	public float defaultSpeed = 0.5f;
	protected int sideScrollingPlatformIndex = 1;
	protected float speed = 0.5f;
	/// <summary>
	/// Below 1 after a slowdown. FixedUpdate raises it by 0.4 per second, and grounded speed is
	/// defaultSpeed times this value.
	/// </summary>
	public float speedSlowDownFactor = 1f;

	protected int currentIndex = 1;

	protected bool isAlive = true;

	protected float laneSwitchTransitionFactor = 1f;

	/// <summary>
	/// The lane-change lerp runs from trackChangeInitialPosition to trackChangePosition;
	/// trackChangeLerpCounter goes up by 0.25 each fixed step.
	/// </summary>
	Vector3 trackChangePosition;
	Vector3 trackChangeInitialPosition;
	bool isTrackChanged;
	float trackChangeLerpCounter = 0f;

	private bool _visible = true;
	
	/// <summary>
	/// When false, Start does not place the runner on the first point.
	/// </summary>
	public bool isOnTrack = true;
	// Use this for initialization
	protected void Start()
	{
		characterController = GetComponent<CharacterController>();
		moveDirection = new Vector3(0f, -1f, 1f);
		// The platform manager and camera come from GameStats, so Inspector values for them are
		// replaced here.
		platformManager = GameStats.PlatformMgr;
		platformManager.Construct();
		_camera = GameStats.CamScript;
		// A platform assigned beforehand is kept; otherwise the one at platformIndex is used.
		if (currentPlatform == null)
		{
			currentPlatform = platformManager.GetPlatform(platformIndex);
		}
	    
		_camera.IsSideView = !currentPlatform.GetComponent<PlatformScript>().isPerspective;
		

	    if (isOnTrack)
	    {
	        characterController.transform.position =
	            currentPlatform.GetComponent<PlatformScript>().track.Spheres[0].transform.position;
	    }
	}

    public Vector3 JumpVector
    {
        get { return jumpVector; }
        set { jumpVector = value; }
    }

    protected virtual void FixedUpdate()
	{
        if (!CatScript.isGameStarted)
			return;

		// In the air the forward speed becomes jumpForwardSpeed; the landing step restores the
		// defaults, scaled by the slowdown factor.
		if (!characterController.isGrounded)
		{
			isJump = true;
			speed = jumpForwardSpeed;

		}
		if (isJump && characterController.isGrounded)
		{
			isJump = false;
			jumpForwardSpeed = defaultJumpForwardSpeed;
			speed = defaultSpeed * speedSlowDownFactor;
		}
		
		// Example: a factor of 0.5 climbs back to 1 in about 1.25 seconds. With defaultSpeed 0.5,
		// grounded speed rises from 0.25 to 0.5.
		if (speedSlowDownFactor < 1f)
		{
			speedSlowDownFactor += Time.deltaTime * 0.4f;
			
			if (characterController.isGrounded)
			{
				speed = defaultSpeed * speedSlowDownFactor;
			}
		}

		// While a lane change is pending, normal movement is skipped. x and z lerp at counter
		// values 0, 0.25, 0.5, 0.75 and 1, and the step at 1 also clears the flag, so the change
		// takes five fixed steps.
		if (isTrackChanged)
		{
				
			Vector3 tmp = Vector3.Lerp(trackChangeInitialPosition, trackChangePosition, trackChangeLerpCounter);
			transform.position = new Vector3(tmp.x, transform.position.y, tmp.z);
			

			if (trackChangeLerpCounter < 1f)
			{
				trackChangeLerpCounter += 0.25f;
			}
			else
			{
				isTrackChanged = false;
			}

			// Move is skipped during the lerp, so an airborne runner is lowered by 0.09 per step
			// instead.
			if (!characterController.isGrounded)
			{
				transform.position -= new Vector3(0f, 0.09f, 0f);
			}
			return;
		}

		moveDirection = new Vector3(0f, -1f, 1f);

		if (!characterController.isGrounded)
		{
			if (downPush)
			{
				moveDirection = new Vector3(0f, -4f, 1f);
			}
		}
		else
		{
			downPush = false;
		}

		// If this runner or the CatScript instance is dead, only the downward pull remains.
		if (!isAlive || !CatScript.instance.isAlive)
		{
			moveDirection = new Vector3(0f, -1f, 0f);
		}

		Vector3 tmpVector = transform.TransformDirection(moveDirection);
		moveVector = (tmpVector + jumpVector)*speed;
		characterController.Move(moveVector);

		// Decays faster than the plain 0.05 step: 0.075 per fixed step.
		if (jumpVector.y > 0.075f)
		{
			jumpVector.y -= 0.075f;
		}
		else
		{
			jumpVector.y = 0f;
		}

		// In side view, a grounded runner that is not on sideScrollingPlatformIndex is pushed down
		// one unit per step.
		if (_camera.IsSideView)
		{
			if (characterController.isGrounded && _currentTrackIndex != sideScrollingPlatformIndex)
			{
				transform.position -= Vector3.up;
			}
		}

		//Killing
	    if (CatScript.instance.isAlive)
	    {
	        TrackManagement();
	    }

		distanceTraveled = transform.localPosition.z;
		if (isAlive && CatScript.instance.isAlive)
		{
			
			if (characterController.isGrounded)
			{
				if (!isGlide)
				{
					PlayRunAnimation();
				}
				else if (isGlide)
				{
					PlayGlideAnimation();
				}
				
			}
			else if (!characterController.isGrounded)
			{
				PlayJumpAnimation();
			}
		}
	}

	/// <summary>
	/// Picks the lane's points and turns the runner along the current segment, kept flat on the
	/// ground plane. The runner dies when it drops more than 9 units below the previous point. It
	/// advances to the next point once it is farther from the previous point than the segment is
	/// long.
	/// </summary>
	void TrackManagement()
	{

		if (currentPlatform)
		{
			PlatformScript platformScript = currentPlatform.GetComponent<PlatformScript>();
			Track track = platformScript.track;

			if (currentTrackIndex == 1)
			{
				trackPointers = track.Spheres;
			}
			else if (currentTrackIndex == 2)
			{
				trackPointers = track.SpheresR;
			}
			else if (currentTrackIndex == 0)
			{
				trackPointers = track.SpheresL;
			}

			if (isLastTrackCountZero)
			{
				if (trackPointers.Count > 0)
				{
					isLastTrackCountZero = false;
					Vector3 tmpVec = trackPointers[1].transform.position - trackPointers[0].transform.position;
					moveDirection = tmpVec.normalized;
					characterController.transform.position = trackPointers[0].transform.position;
				}
				
			}

			Vector3 movementVector = trackPointers[currentIndex].transform.position - trackPointers[currentIndex - 1].transform.position;
			moveDirection = new Vector3(movementVector.normalized.x, -1f, movementVector.normalized.z);

			// With y set to 0, the facing stays level, division.y becomes 0 and split_y below
			// depends only on the previous point's height.
			movementVector.y = 0f;

			transform.rotation = Quaternion.LookRotation((movementVector));

			Vector3 charPos = characterController.transform.position - trackPointers[currentIndex - 1].transform.position;

			// After clamping, neither x is below 1. Example: a segment straight along z gives
			// movementVector.x of 1 and charPos.x of 1, so division.x is 1.
			movementVector.x = Mathf.Clamp(movementVector.x, 1f, float.MaxValue);
			charPos.x = Mathf.Clamp(charPos.x, 1f, float.MaxValue);

			Vector3 division = new Vector3(movementVector.x == 0f ? 0f : charPos.x / movementVector.x,
				movementVector.y == 0f ? 0f : charPos.y / movementVector.y,
				Mathf.Abs(movementVector.z) < 0.001f ? 0f : charPos.z / movementVector.z);


			float distance_div = division.z;
			if (division.x > division.z)
			{
				distance_div = division.x;
			}

			// Example: previous point at y 10 gives split_y 6, so the runner dies when it falls
			// below y 1.
			float split_y = trackPointers[currentIndex - 1].transform.position.y + (movementVector.y * distance_div);
			split_y -= 4f;
			if (transform.position.y < split_y - 5f)
			{
				OnKilled();
				isAlive = false;
			}

			float tmp_distance = Vector3.Distance(trackPointers[currentIndex].transform.position, trackPointers[currentIndex - 1].transform.position);
			float distance_to_iindex_minus_one = Vector3.Distance(trackPointers[currentIndex - 1].transform.position, transform.position);

			// Advancing uses straight-line distance from the previous point, not the division
			// ratios.
			if (distance_to_iindex_minus_one > tmp_distance)
			{
				if (currentIndex < trackPointers.Count - 1)
				{
					currentIndex++;

					// A factor of 0 places the runner exactly on the new segment's start in x and
					// z.
					Vector3 runnerPos = trackPointers[currentIndex - 1].transform.position + (
										 (trackPointers[currentIndex].transform.position -
										  trackPointers[currentIndex - 1].transform.position) *
										 ((0)));
					characterController.transform.position = new Vector3(runnerPos.x, characterController.transform.position.y, runnerPos.z);
					// The view tag is always read from the middle lane's point, whichever lane is
					// in use.
					OnTrackPointChanged(track.Spheres[currentIndex - 1].GetComponent<TrackPointer>().view);
				}
				else
				{
					Vector3 vec = trackPointers[currentIndex].transform.position;
					characterController.transform.position = new Vector3(vec.x, characterController.transform.position.y, vec.z);
					currentIndex = 1;
					GameObject nextPlatform = platformManager.getNextPlatform(currentPlatform);

					// The hook runs after the next platform has been fetched and before
					// currentPlatform changes.
					PlatformFinished(currentPlatform);
					
					// The next platform may be null; TrackManagement then skips track logic until
					// switchLane falls back to the first platform.
					currentPlatform = nextPlatform;
					
					// The view tag comes from the new platform's first point.
					if (currentPlatform)
						track = currentPlatform.GetComponent<PlatformScript>().track;
					// The view tag is read from the new platform's first middle-lane point. When
					// there is no next platform, it is read from the old track.
					OnTrackPointChanged(track.Spheres[currentIndex - 1].GetComponent<TrackPointer>().view);
				}
			}

		}
	}

	protected virtual void Update()
	{
        if (!CatScript.isGameStarted)
	        return;
	}

	/// <summary>
	/// The setter records the old lane and list, then calls switchLane. Reset also goes through it.
	/// </summary>
	public int currentTrackIndex
	{
		get { return _currentTrackIndex; }
		set
		{
		    prevTrackIndex = _currentTrackIndex;
		    prevTrackPointers = trackPointers;
			_currentTrackIndex = value;
			switchLane();
		}
	}

	/// <summary>
	/// Finds the point on the new lane at the same fraction along the segment, moves it 4 × speed
	/// ahead along the runner's facing, and starts the lerp that FixedUpdate plays. It returns
	/// early when dead, with no platform (falling back to platform 0 at index 1), before any list
	/// is set, or on a non-perspective platform.
	/// </summary>
	protected void switchLane()
	{
		if (!isAlive || !CatScript.instance.isAlive)
		{
			return;
		}
		cameraPanningFactor = 0f;
		if (currentPlatform == null)
		{
			Debug.Log("NULL PLATFROM");
			currentPlatform = platformManager.GetPlatform(0);
			currentIndex = 1;
			return;
		}


		PlatformScript platformScript = currentPlatform.GetComponent<PlatformScript>();
		Track track = platformScript.track;

		if (trackPointers == null)
		{
			return;
		}

		// A destroyed point compares equal to null in Unity, so a dead first entry means the list
		// came from a finished platform; it is reloaded from the current track.
		if (trackPointers[0] == null)
		{
			if (currentTrackIndex == 1)
			{
				trackPointers = track.Spheres;
			}
			else if (currentTrackIndex == 2)
			{
				trackPointers = track.SpheresR;
			}
			else if (currentTrackIndex == 0)
			{
				trackPointers = track.SpheresL;
			}
		}

		// Measured on the list in use before the switch; the list is swapped below.
		Vector3 movementVector = trackPointers[currentIndex].transform.position - trackPointers[currentIndex - 1].transform.position;

		Vector3 charPos = characterController.transform.position - trackPointers[currentIndex - 1].transform.position;

		if (!currentPlatform.GetComponent<PlatformScript>().isPerspective)
		{
			// Writing the backing field avoids calling the setter, and so switchLane, again.
			laneSwitchTransitionFactor = _currentTrackIndex = 1;
			return;
		}

		if (currentTrackIndex == 1)
		{
			trackPointers = track.Spheres;
		}
		else if (currentTrackIndex == 2)
		{
			trackPointers = track.SpheresR;
		}
		else if (currentTrackIndex == 0)
		{
			trackPointers = track.SpheresL;
		}

		if (Mathf.Abs(movementVector.x) < 0.001f)
		{
			movementVector.x = 0;
		}

		if (Mathf.Abs(charPos.x) < 0.001f)
		{
			charPos.x = 0;
		}

		Vector3 division = new Vector3(movementVector.x == 0f ? 0f : charPos.x / movementVector.x,
			   movementVector.y == 0f ? 0f : charPos.y / movementVector.y,
			   Mathf.Abs(movementVector.z) < 0.001f ? 0f : charPos.z / movementVector.z);



		float x = (trackPointers[currentIndex - 1].transform.position + (
			(trackPointers[currentIndex].transform.position -
			 trackPointers[currentIndex - 1].transform.position) *
			(division.x))).x;
		float z = (trackPointers[currentIndex - 1].transform.position + (
			(trackPointers[currentIndex].transform.position -
				trackPointers[currentIndex - 1].transform.position) *
			(division.z))).z;

		if (laneSwitchTransitionFactor < 1f)
		{
			laneSwitchTransitionFactor += (5f) * Time.deltaTime;
		}

		trackChangeInitialPosition = transform.position;
		// The target is raised 0.05 when the runner is grounded.
		trackChangePosition =
			new Vector3(x, characterController.transform.position.y + (characterController.isGrounded ? 0.05f : 0f), z);

		// With speed 0.5 the target is 2 units ahead along the runner's facing.
		trackChangePosition += transform.forward * speed * 4;
		
		trackChangeLerpCounter = 0f;
		isTrackChanged = true;

	}

	void OnControllerColliderHit(ControllerColliderHit _other)
	{
        
	}

	void OnCollisionExit(Collision _other)
	{
        
	}
    
	void OnCollisionEnter(Collision _other)
	{
        
	}

	void OnCollisionStay(Collision _other)
	{
        
	}

	void OnTriggerEnter(Collider other)
	{
		
	}

	public virtual void OnKilled()
	{
	    
	}

   

    public Vector3 PositionForCamera
	{
		get { return characterController.transform.position; }
	}

	protected virtual void PlayRunAnimation()
	{
	    
	}

	protected virtual void PlayGlideAnimation()
	{
	    
	}

	protected virtual void PlayJumpAnimation()
	{
	    
	}

    protected virtual void PlatformFinished(GameObject currentPlatform)
    {
        
    }

    protected virtual void OnTrackPointChanged(string View)
    {
        
    }

    public virtual void OnJump()
    {
        
    }

    public virtual void OnLaneSwitchExternal(int index)
    {
        
    }

	public bool isGLiding
	{
		get { return isGlide; }
	}

	public bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			// Turns on or off every Renderer under this object, including disabled children's
			// renderers only if GetComponentsInChildren returns them.
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = _visible;
			}
		}
	}

	public bool IsAlive
	{
		get { return isAlive; }
	}

    /// <summary>
    /// Returns the runner to lane 1, point 1 and the first platform, alive. The lane is set through
    /// the property first, so switchLane runs against the old platform before the new one is
    /// loaded.
    /// </summary>
    public virtual void Reset()
    {
        currentTrackIndex = 1;
        isJump = false;
        isGlide = false;
        downPush = false;
        currentIndex = 1;
        platformIndex = 0;
        isAlive = true;
        cameraPanningFactor = 0f;
        currentPlatform = platformManager.GetPlatform(platformIndex);
        characterController.transform.position = currentPlatform.GetComponent<PlatformScript>().track.Spheres[0].transform.position;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        _camera.IsSideView = !currentPlatform.GetComponent<PlatformScript>().isPerspective;
    }
}
