/*
 * Drives a runner on a CharacterController along lists of track point objects taken from the
 * current platform, with three lanes selected by currentTrackIndex. FixedUpdate applies forward
 * motion, downward pull and jump push. Update picks the lane's point list, turns the runner along
 * the current segment, advances the point index as the runner passes each point and, at the end of
 * a platform's list, asks the PlatformsManager for the next platform and replaces the finished
 * one. Arrow keys jump, switch lanes through switchLane, glide or push down, and OnKilled stops
 * the motion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CatScriptCopy : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so other scripts can reach the runner
    /// without holding a reference.
    /// </summary>
    public static CatScriptCopy instance;
    
    /// <summary>
    /// Static, so every instance shares one value; Update copies the local z position into it each
    /// frame.
    /// </summary>
    public static float distanceTraveled;

    public GameObject currentPlatform;
    public GameObject PlatformManagerContainer;
    public CameraScript camera;
    CharacterController characterController;
    bool isJump;
    bool isGlide;
    bool downPush;
    PlatformsManager platformManager;
    /// <summary>
    /// When set, Update moves the runner onto the first point of the lane list as soon as that list
    /// has points.
    /// </summary>
    bool isLastTrackCountZero;

    /// <summary>
    /// Local-space direction: y of -1 is a constant downward pull and z of 1 is forward.
    /// </summary>
    Vector3 moveDirection;
    Vector3 moveVector;
    /// <summary>
    /// Upward push added to each move; jump input sets it and FixedUpdate decays it.
    /// </summary>
    Vector3 jumpVector;

    int platformIndex;

    /// <summary>
    /// Lane: 0 uses SpheresL, 1 uses Spheres, 2 uses SpheresR. The arrow-key checks keep it within
    /// 0..2.
    /// </summary>
    public int currentTrackIndex = 1;

    List<GameObject> trackPointers;
    float speed = 1f;

    /// <summary>
    /// Target point index. The segment runs from currentIndex - 1 to currentIndex, so it starts at
    /// 1 and every lane list needs at least two points.
    /// </summary>
    int currentIndex = 1;

    bool isAlive = true;

    /// <summary>
    /// Set to 0 on each lane key press; switchLane adds 0.1 per call while it is below 1.
    /// </summary>
    float laneSwitchTransitionFactor = 1f;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        characterController = GetComponent<CharacterController>();
        moveDirection = new Vector3(0f, -1f, 1f);
        platformManager = PlatformManagerContainer.GetComponent<PlatformsManager>();
        // Construct is called before GetPlatform, which then reads the platform at platformIndex
        // (0 unless assigned in the Inspector).
        platformManager.Construct();
        currentPlatform = platformManager.GetPlatform(platformIndex);
        camera.IsSideView = !currentPlatform.GetComponent<PlatformScript>().isPerspective;
        // The runner starts on the first middle-lane point of the first platform.
        characterController.transform.position = currentPlatform.GetComponent<PlatformScript>().track.Spheres[0].transform.position;
        
    }

    void FixedUpdate()
    {
        // moveDirection is rebuilt here every step. Steering comes from the rotation that Update
        // sets, because TransformDirection turns this local direction into world space.
        moveDirection = new Vector3(0f, -1f, 1f);

        if (!characterController.isGrounded)
        {
            // In the air with downPush set, the downward pull is four times stronger (-4 instead
            // of -1), so the runner drops faster. Landing clears downPush.
            if (downPush)
            {
                moveDirection = new Vector3(0f, -4f, 1f);
            }
        }
        else
        {
            downPush = false;
        }

        Vector3 tmpVector = transform.TransformDirection(moveDirection);
        // The jump push is added before scaling by speed. On level ground, with speed 1 and
        // jumpVector.y at 1.7, the first step's net vertical motion is 0.7 up.
        moveVector = (tmpVector + jumpVector) * speed;
        characterController.Move(moveVector);

        // Decays by 0.05 per fixed step, so 1.7 reaches zero after about 34 steps. A value at or
        // below 0.05 is set to 0 so it cannot go negative.
        if (jumpVector.y > 0.05f)
        {
            jumpVector.y -= 0.05f;
        }
        else
        {
            jumpVector.y = 0f;
        }
    }

    void Update()
    {
        distanceTraveled = transform.localPosition.z;

        if (isAlive)
        {
            if (characterController.isGrounded)
            {
                if (!isGlide)
                {
                    animation.Play("CatRun",PlayMode.StopAll);
                }
                else if (isGlide)
                {
                    animation.Play("CatSkate",PlayMode.StopAll);

                    // A glide lasts one play of CatSkate. Within 0.05 of the clip's end isGlide
                    // clears, and the next grounded frame plays the run clip.
                    if (animation["CatSkate"].time >= animation["CatSkate"].length - 0.05f)
                    {
                        isGlide = false;
                    }
                }
                
            }
            else if (!characterController.isGrounded)
            {
                // Leaving the ground cancels any glide.
                isGlide = false;
                animation.Play("CatJump",PlayMode.StopAll);
            }
        }

        if (currentPlatform)
        {
            PlatformScript platformScript = currentPlatform.GetComponent<PlatformScript>();
            Track track = platformScript.track;

            // The lane's list is picked every frame, so a change to currentTrackIndex takes effect
            // at once.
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
                    // Uses the first two points, so the list needs at least two entries even
                    // though the check above only tests for one.
                    Vector3 tmpVec = trackPointers[1].transform.position - trackPointers[0].transform.position;
                    moveDirection = tmpVec.normalized;
                    characterController.transform.position = trackPointers[0].transform.position;
                }
                
            }

            // The segment goes from the previous point to the target point, and the runner is
            // turned to face along it.
            Vector3 movementVector = trackPointers[currentIndex].transform.position - trackPointers[currentIndex - 1].transform.position;
            moveDirection = new Vector3(movementVector.normalized.x, -1f, movementVector.normalized.z);


            transform.rotation = Quaternion.LookRotation((movementVector));

            Vector3 charPos = characterController.transform.position - trackPointers[currentIndex - 1].transform.position;

            // Near-zero x values are set to exactly 0. The division below then gives 0 progress on
            // x instead of dividing by a tiny number.
            if (Mathf.Abs(movementVector.x) < 0.001f)
            {
                movementVector.x = 0;
            }

            if (Mathf.Abs(charPos.x) < 0.001f)
            {
                charPos.x = 0;
            }

            // Progress along the segment per axis: 0 at the previous point and 1 at the target, and
            // 0 on an axis that the segment does not change.
            Vector3 division = new Vector3(movementVector.x == 0f ? 0f : charPos.x / movementVector.x,
                movementVector.y == 0f ? 0f : charPos.y / movementVector.y,
                Mathf.Abs(movementVector.z) < 0.001f ? 0f : charPos.z / movementVector.z);

            // Passed the target on x or z. The overshoot carries over: with division.z at 1.2, the
            // runner is placed 0.2 of the way along the new segment and keeps its own height.
            if (division.x > 1f || division.z > 1f)
            {
                if (currentIndex < trackPointers.Count - 1)
                {
                    currentIndex++;
                    Vector3 runnerPos = trackPointers[currentIndex - 1].transform.position + (
                                         (trackPointers[currentIndex].transform.position -
                                          trackPointers[currentIndex - 1].transform.position) *
                                         ((division.x > 1f ? division.x - 1f : division.z - 1f)));
                    characterController.transform.position = new Vector3(runnerPos.x, characterController.transform.position.y, runnerPos.z);
                }
                else
                {
                    // Last point of this platform: snap to it and restart at index 1. The next
                    // platform is fetched before the current one is destroyed. If there is none,
                    // the manager's last platform becomes current.
                    Vector3 vec = trackPointers[currentIndex].transform.position;
                    characterController.transform.position = new Vector3(vec.x, characterController.transform.position.y, vec.z);
                    currentIndex = 1;
                    GameObject nextPlatform = platformManager.getNextPlatform(currentPlatform);
                    platformManager.DestroyPlatform(currentPlatform);
                    platformManager.addPlatform();
                    if (nextPlatform == null)
                    {
                        currentPlatform = platformManager.GetPlatform(platformManager.totalPlatforms - 1);
                    }
                    else
                    {
                        currentPlatform = nextPlatform;
                    }
                    camera.IsSideView = !currentPlatform.GetComponent<PlatformScript>().isPerspective;
                    // This check makes a side-view platform reset the lane to the middle one.
                    if (camera.IsSideView)
                    {
                        // Side-view platforms allow only the middle lane.
                        currentTrackIndex = 1;
                    }
                }
            }
        }
        
        //jump
        if (characterController.isGrounded && Input.GetKey(KeyCode.UpArrow))
        {
            // Holding Up while grounded sets the jump push again every frame until the runner
            // leaves the ground.
            jumpVector.y = 1.7f;
        }

        // Uses key-down, so each press moves one lane.
        if (Input.GetKeyDown(KeyCode.RightArrow) && currentTrackIndex < 2)
        {
            currentTrackIndex++;
            laneSwitchTransitionFactor = 0f;
            switchLane();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) && currentTrackIndex > 0)
        {
            currentTrackIndex--;
            laneSwitchTransitionFactor = 0f;
            switchLane();
        }

        // On the ground, Down starts a glide; in the air it sets downPush to speed up the fall.
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (characterController.isGrounded)
            {
                isGlide = true;
            }
            else
            {
                downPush = true;
            }
        }
    }

   /// <summary>
   /// Moves the runner sideways onto the newly selected lane at the same fraction along the
   /// segment. movementVector and charPos are measured on the list in use before the switch.
   /// trackPointers is then swapped for the new lane, and the same fractions are applied to that
   /// lane's segment.
   /// </summary>
   void switchLane()
    {
        PlatformScript platformScript = currentPlatform.GetComponent<PlatformScript>();
        Track track = platformScript.track;

        Vector3 movementVector = trackPointers[currentIndex].transform.position - trackPointers[currentIndex - 1].transform.position;

        Vector3 charPos = characterController.transform.position - trackPointers[currentIndex - 1].transform.position;

        // On a non-perspective platform the lane and the factor are both set to 1, and the runner
        // is not moved.
        if (!currentPlatform.GetComponent<PlatformScript>().isPerspective)
        {
            laneSwitchTransitionFactor = currentTrackIndex = 1;
            return;
        }

        if (characterController.isGrounded)
        {
            // A grounded lane switch adds a small hop (1.4 instead of the jump's 1.7).
            jumpVector.y = 1.4f;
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



        // x and z use separate fractions. For a segment that runs only along z, division.x is 0,
        // so x lands on the new lane's previous point and z lands at the same fraction along that
        // lane's segment.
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
            laneSwitchTransitionFactor += 0.1f;
        }
        // The height is kept; only x and z move to the new lane.
        characterController.transform.position = new Vector3(x, characterController.transform.position.y, z);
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

    /// <summary>
    /// Only the first call has an effect; later calls just log. Speed 0 makes every later
    /// FixedUpdate move zero.
    /// </summary>
    public void OnKilled()
    {
        Debug.Log("OnKilled");
        if (isAlive)
        {
            isAlive = false;
            speed = 0;
            animation.Play("CatTrip",PlayMode.StopAll);
        }

    }

    /// <summary>
    /// Current world position of the controller's transform.
    /// </summary>
    public Vector3 PositionForCamera
    {
        get { return characterController.transform.position; }
    }

    public bool isGLiding
    {
        get { return isGlide; }
    }
}
