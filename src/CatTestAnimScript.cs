/*
 * A test harness for an Animator. W fires IsJump only while the base layer is in CatRun. Holding S
 * fires IsSlide unless that layer is already in CatSkate. Space sets the WokeUp flag and R clears
 * it.
 */
using UnityEngine;

public class CatTestAnimScript : MonoBehaviour
{
    private int RunState;
    private int SlideState;
    private Animator anim;

    // Use this for initialization
    void Start ()
	{
	    // These are full-path hashes, matched against nameHash of the base layer's current state.
	    RunState = Animator.StringToHash("Base Layer.CatRun");
	    SlideState = Animator.StringToHash("Base Layer.CatSkate");
	    anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetKeyDown(KeyCode.W))
	    {
	        if (anim.GetCurrentAnimatorStateInfo(0).nameHash == RunState)
	        {
                Debug.Log("SPACE");
	            anim.SetTrigger("IsJump");
	        }
	    }
	    if (Input.GetKey(KeyCode.S))
	    {
	        if (anim.GetCurrentAnimatorStateInfo(0).nameHash != SlideState)
	        {
	            anim.SetTrigger("IsSlide");
	        }
	    }
	    if (Input.GetKey(KeyCode.Space) && anim.GetBool("WokeUp") == false)
	    {
	        anim.SetBool("WokeUp", true);
	    }
	    if (Input.GetKey(KeyCode.R) && anim.GetBool("WokeUp") == true)
	    {
	        anim.SetBool("WokeUp", false);
	    }
	}
}
