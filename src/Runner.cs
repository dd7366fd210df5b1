/*
 * Moves a character forward with a CharacterController. Update records jump input and steers with
 * the A and D keys. FixedUpdate builds the move vector, applies any jump and gravity, moves the
 * controller and steers by device tilt. The isJump flag carries a jump request from Update to the
 * next FixedUpdate.
 */
using UnityEngine;

public class Runner : MonoBehaviour {
    public static float distanceTraveled;

    private int collisionCount;
    private Vector3 moveDirection = new Vector3(0, -1, 1);

    private Vector3 prevPosition;
    private float speed;
    private bool isJump;
    private GUIText _text;

    CharacterController characterController;

    private bool onPlatform;
    private float xFactor;

    void Start() {
        
        onPlatform = false;
        characterController = GetComponent<CharacterController>();
        _text = GameObject.Find("GUI Text").guiText;
        Debug.Log("START");
    }
	
    // Update is called once per frame
    void Update() {
        distanceTraveled = transform.localPosition.z;

        //if jump
        if (characterController.isGrounded) {
            // Because && binds tighter than ||, this means Space was pressed, or the newest touch
            // has just begun.
            if (Input.GetKeyDown(KeyCode.Space) || Input.touchCount > 0 && Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Began) {
                isJump = true;
            }
        }


        if (Input.GetKey(KeyCode.A)) transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
        if (Input.GetKey(KeyCode.D)) transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z);
    }

    void FixedUpdate() {

        Vector3 moveFwdDirection;
        moveFwdDirection = transform.TransformDirection(Vector3.forward);
        float curSpeed = 0;
        
        //if on platform - run forward
        if (characterController.isGrounded) {
            // The move vector is reset on every grounded step. Airborne steps keep the previous
            // vector, so vertical speed builds up.
            moveDirection = new Vector3(0, -1, 1);
            moveDirection = transform.TransformDirection(moveDirection);
            curSpeed = 1.5f;
            moveDirection *= curSpeed;
            animation.Play("RunAim", PlayMode.StopAll);
        } else {
            animation.Stop();
        }

        //if jump do
        if (isJump) {
            isJump = false;
            // Replaces the grounded downward y: 3 minus the 0.12 below gives 2.88 upward on the
            // first step.
            moveDirection.y = 3;
        }

        // Gravity for each fixed step: a jump starting at 3 stops rising after 25 steps.
        moveDirection.y -= 0.12f;
        //apply movement
        characterController.Move(moveDirection);

        //move body
        _text.text = "Test " + Input.acceleration.x;

        // Tilt beyond 0.2 either way shifts x by a fixed 0.25, however far the device leans.
        if (Mathf.Abs(Input.acceleration.x) > 0.2f) {
            float xTrans = Mathf.Sign(Input.acceleration.x) * 0.25f;
            transform.position = new Vector3(transform.position.x + xTrans, transform.position.y, transform.position.z);
        }
    }

    void OnCollisionEnter(Collision _other) {
        onPlatform = true;
        collisionCount++;
        Debug.Log("CollisionEnter" + _other.gameObject.name);
        animation.Play("RunAim", PlayMode.StopAll);
    }

    void OnCollisionExit(Collision _other) {
        collisionCount--;
        // Counting contacts keeps onPlatform true until the last touching collider is left.
        if (collisionCount <= 0) {
            onPlatform = false;
            animation.Stop();
        }

        Debug.Log("CollisionExit" + _other.gameObject.name);

        
    }
}
