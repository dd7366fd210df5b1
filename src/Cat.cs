/*
 * Moves a CharacterController down and forward on every physics step. Update sets a vertical jump
 * boost when Space or Up is pressed while grounded, and FixedUpdate applies it and lets it decay.
 * The local z position is shared as a static distance.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Cat : MonoBehaviour {
    
    private bool isJump;
    
    private Vector3 jumpVector = Vector3.zero;
    private Vector3 moveDirection = new Vector3(0, -1, 1);
    private Vector3 moveVector = Vector3.zero;
    
    private int trackIndex = 1;
    private float speed = 2;
    
    private GUIText _text;

    private CharacterController characterController;

    public static float distanceTraveled;

    void Start() {
        characterController = GetComponent<CharacterController>();
    }

    void FixedUpdate() {
        moveDirection = new Vector3(0, -1, 1);
        moveDirection = transform.TransformDirection(moveDirection);

        // With no rotation, a boost of 2 turns (0,-1,1) into (0,1,1), which speed then doubles.
        moveVector = (moveDirection + jumpVector) * speed;
        characterController.Move(moveVector);

        Debug.Log(moveDirection + " " + moveVector);
        
        // The boost drops by 0.05 per step, so a boost of 2 lasts about 40 steps.
        if(jumpVector.y > 0)
            jumpVector.y -= 0.05f;
    }

    void Update() {
        distanceTraveled = transform.localPosition.z;

        animation.Play("CatRun", PlayMode.StopAll);
        
        if (characterController.isGrounded) {
            if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.UpArrow)) {
                jumpVector.y = 2;
            }
        }
    }

    void OnDrawGizmos() {

    }
}
