/*
 * Controls the player cat on top of CharacterScript, gated by two static flags. isStarted becomes
 * true in FixedUpdate once Mouse1Script's object is over 30 units away, and isGameStarted becomes
 * true in Update once the intro clip from StartTheGame has nearly finished. Until both hold, no
 * input, movement or distance runs. Afterwards keys and swipes change lane, jump or slide through
 * the Animator, and FixedUpdate feeds the HUD. OnKilled moves to the game-over screen, and Reset
 * clears both flags so the intro replays.
 */
using UnityEngine;
using System.Collections;

public class CatScript : CharacterScript, IReset
{
	public static bool isGameStarted;
	
	public Transform MouseWithBag, Bag;
	public SkinnedMeshRenderer CatMeshRenderer;
	public int bubblesCount, killsCount;
	
    public static CatScript instance = null;
    
	public GUIText distanceTxt, bubblegumTxt;
	bool isIntroAnimationStarted = false;	
	
	int distanceCovered;
	
	Animator animator;
	
	int textupdateCounter;
	
	/// <summary>
	/// MouseWithBag stays hidden until StartTheGame shows it for the intro clip.
	/// </summary>
	void Awake()
	{
		instance = this;
        animator = GetComponent<Animator>();
		foreach(Renderer renderer in MouseWithBag.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = false;
		}
	}
	
	public static bool isStarted = false;
	
	/// <summary>
	/// Rewinds and replays MouseWithBagStole from time 0 with the bag hidden; Update watches this
	/// clip to start the game.
	/// </summary>
	public void StartTheGame()
	{
		isIntroAnimationStarted = true;
		foreach(Renderer renderer in MouseWithBag.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = true;
		}
		
		foreach(Renderer renderer in Bag.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = false;
		}
		
		MouseWithBag.animation["MouseWithBagStole"].time = 0;
		MouseWithBag.animation.Stop("MouseWithBagStole");
		MouseWithBag.animation.Play("MouseWithBagStole",PlayMode.StopAll);
		
	}
	
	
	public Vector3 JumpVector
	{
		get
		{
			return jumpVector;
		}
		set
		{
			jumpVector = value;
			// Only y ≥ 1 sets IsJump, so a spring with the default JumpFactor of 2.5 triggers the
			// jump animation.
			if(jumpVector.y >= 1)
			{
				animator.SetBool("IsJump",true);
			}
		}
	}
	
	bool isSwipe;
    float fingerStartTime = 0.0f;
    Vector2 fingerStartPos = Vector2.zero;
    float minSwipeDist = 4.0f;
	
	
	protected virtual void Update()
	{
		// E kills the cat through the same guarded OnKilled path.
		if (Input.GetKeyDown(KeyCode.E))
			OnKilled();
		
		if (!isStarted || !isGameStarted)
		{
			if (isIntroAnimationStarted && !isGameStarted)
			{
				// Treats the clip as done 0.05 s before its length, then slows the animator to 0.8
				// and hides the intro model.
				if (this.MouseWithBag.animation["MouseWithBagStole"].time >= this.MouseWithBag.animation["MouseWithBagStole"].length -0.05f)
				{
					isGameStarted = true;
					animator.speed = 0.8f;

					foreach (Renderer renderer in MouseWithBag.GetComponentsInChildren<Renderer>())
					{
						renderer.enabled = false;
					}
				}
			}
			return;
		}
		
		base.Update();
		
		
		if (isGlide)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("CatJump"))
			{
				isGlide = false;
				Debug.Log("iSGlide:false");
			}
		}
		
		
		// The slide ends once CatSkate has played one full loop (normalizedTime ≥ 1).
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("CatSkate"))
		{
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
			{
				animator.SetBool("IsSlide", false);
			}
		}
		
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("CatJump"))
		{
			if (characterController.isGrounded)
			{
				animator.SetBool("IsJump", false);
			}
		}
		
		
		SwipeControls();
		
		//Up Arrow to jump
		if (characterController.isGrounded)
		{
			// GetKey on the up arrow re-jumps on every grounded frame while it is held, whereas W
			// needs a new press.
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
			{
				jumpVector.y = 2.2f;
				animator.SetBool("IsJump", true);
            }
		}
		
		//Right Arrow
		if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
		{
			// Lanes run from 0 to 2. The increment goes through the overriding currentTrackIndex
			// setter, which may drop it in side view, but laneSwitchTransitionFactor is still
			// reset.
			if (currentTrackIndex < 2)
			{
				currentTrackIndex++;
				laneSwitchTransitionFactor = 0;
            }
		}
		
		//Left Arrow
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
		{
			if (currentTrackIndex > 0)
			{
				currentTrackIndex--;
				laneSwitchTransitionFactor = 0;
            }
		}
		
		//Down Arrow
		if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
		{
			DoSlide();			
		}
	}
	
	
	/// <summary>
	/// Clears isGlide 0.6 s after the latest slide; DoSlide restarts this timer.
	/// </summary>
	IEnumerator GlideRoutine()
	{
		yield return new WaitForSeconds(0.6f);
		
		isGlide = false;
		
		yield return null;
	}
	
	/// <summary>
	/// When grounded, a slide during a glide cross-fades into CatSkate at 40% and restarts the 0.6
	/// s timer; StopCoroutine by name only stops coroutines started by name. A nearly finished
	/// skate (over 0.9) is replayed from 10%. When airborne, it sets downPush instead.
	/// </summary>
	void DoSlide()
	{
		if (characterController.isGrounded)
		{
			if (isGlide == true)
			{
				AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
				
				animator.CrossFade(Animator.StringToHash("CatSkate"), 0.2f, 0, 0.4f);
                StopCoroutine("GlideRoutine");				
			}
			
			StartCoroutine("GlideRoutine");
			animator.SetBool("IsSlide",true);
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			
			if (state.normalizedTime > 0.9f)
			{ 
				animator.Play(Animator.StringToHash("CatSkate"), 0, 0.1f);
            }
			
            isGlide = true;
		}
		else
		{
			downPush = true;
		}
	}
	
	
	void SwipeControls()
	{
		{
			
			//mobile inputs
			
			
			if(Input.touchCount > 0)
			{
				// All touches share one start time and position. A move beyond 200 pixels fires
				// the swipe before lift-off and disarms it, so Ended does not fire it again.
				foreach (Touch touch in Input.touches)
				{
					switch(touch.phase)
					{
					case TouchPhase.Began:
						//activate swipe
						isSwipe = true;
						
						//record start time
						fingerStartTime = Time.time;
						//record finger position
						fingerStartPos = touch.position;
						break;
					case TouchPhase.Canceled:
						//cancel swipe
						isSwipe = false;
						break;
					case TouchPhase.Moved:
						if (isSwipe)
						{
							if (Vector2.Distance(touch.position, fingerStartPos) > 200)
							{
								//swipe end
								SwipeEnded(touch);

								//swipe cancel
								isSwipe = false;
							}
						}
						
						
						break;
					case TouchPhase.Ended:
						if (isSwipe)
							SwipeEnded(touch);
						
						isSwipe = false;
						break;
					}
				}
			}
			
		}
	}
	
	
	void SwipeEnded(Touch touch)
	{
		//record time when finger is lifted
		float gestureTime = Time.time - fingerStartTime;
		//record current finger position
		
		float gestureDist = (touch.position - fingerStartPos).magnitude;
		
		// Swipes of 4 pixels or less are ignored. The larger axis wins: a delta of (150, -60) is
		// horizontal and moves one lane right, while (30, -220) is vertical downward and slides.
		if (isSwipe && gestureDist > minSwipeDist)
		{
			Vector2 totalDist = touch.position - fingerStartPos;
			
			Vector2 fingerNorm = Vector2.zero;
			if (Mathf.Abs(totalDist.x) > Mathf.Abs(totalDist.y))
			{
				//swipe is horizontal
				if (totalDist.x > 0)
				{
					if (currentTrackIndex < 2)
					{
						currentTrackIndex++;
						laneSwitchTransitionFactor = 0;
					}
				}
				else
				{
					if (currentTrackIndex > 0)
					{
						currentTrackIndex--;
						laneSwitchTransitionFactor = 0;
                    }
				}
			}
			else
			{
				//swipe is vertical
				if (totalDist.y > 0)
				{
					if (characterController.isGrounded)
					{
						jumpVector.y = 2.2f;
						animator.SetBool("IsJump", true);
					}
				}
				else
				{
					DoSlide();
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		if (!isStarted || !isGameStarted)
		{
			{
				if (Mouse1Script.instance != null && Vector3.Distance(transform.position,Mouse1Script.instance.transform.position ) > 30)
				{
					isStarted = true;
					animator.SetTrigger("WokeUp");
				}
			}
			return;
		}
		
		
		// Adds the rounded-up speed each step: a speed of 0.3 adds 1, and 1.2 adds 2.
		if (isAlive)
			distanceCovered += (int)Mathf.Ceil(speed);
		
		
		textupdateCounter++;
		// The counter is incremented and then tested against 0, so the HUD is written every step.
		if(textupdateCounter > 0)
		{
			textupdateCounter = 0;
			GameStats.HUD.Distance = distanceCovered;
			GameStats.HUD.Bubbles = bubblesCount;
			GameStats.HUD.Kills = killsCount;
		}
		base.FixedUpdate();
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
	/// Only the first call while alive acts; the score appears one second later through ShowScore.
	/// </summary>
	public override void OnKilled()
	{
		if (isAlive)
		{
		isAlive = false;
		GameStats.CurrentScreen = "GAME_OVER_SCREEN";
		StartCoroutine("ShowScore");
		animator.SetBool("IsDead", true);
		}
	}
	
	IEnumerator ShowScore()
	{
		yield return new WaitForSeconds(1);
		GameStats.EndScreen.SetScore(distanceCovered, bubblesCount, killsCount);
		yield return null;
	}
	
	public int currentTrackIndex
	{
		get
		{
			return _currentTrackIndex;
		}
		set
		{
			// In side view a lane change is dropped when the cat is grounded or when the current
			// lane is sideScrollingPlatformIndex; otherwise it passes to the base setter.
			if ((_camera.IsSideView && characterController.isGrounded) || (_camera.IsSideView && this._currentTrackIndex == sideScrollingPlatformIndex))
			{
				
			}
			else
			{
				base.currentTrackIndex = value;	
			}
		}
	}
	
	protected override void OnTrackPointChanged(string View)
	{
		
		// Only "SIDE_VIEW" selects the side view; any other string returns to perspective.
		CameraScript.instance.IsSideView = View == "SIDE_VIEW";
	}
	
	protected override void PlayRunAnimation()
	{
	}
	
	protected override void PlayGlideAnimation()
	{
	}
	
	protected override void PlayJumpAnimation()
	{
		// Clears glide and slide so IsSlide does not stay set during the jump.
		isGlide = false;
		animator.SetBool("IsSlide", false);
	}
	
	protected override void PlatformFinished(GameObject currentPlatform)
	{
		// Adds one platform for each one destroyed.
		platformManager.DestroyPlatform(currentPlatform);
		platformManager.addPlatform();
	}
	
	public override void Reset()
	{
		isGameStarted = isStarted= false;
		isIntroAnimationStarted = false;
		
		isAlive = false;
		
		isGlide = false;

		animator.SetBool("IsDead",false);
		GetComponent<Animator>().SetBool("WokeUp", false);
		
		foreach(Renderer renderer in MouseWithBag.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = false;
		}

		// The HUD is zeroed here because FixedUpdate stops writing it until the game starts again.
		bubblesCount = distanceCovered = killsCount =   0;
		GameStats.HUD.Distance = 0;
		GameStats.HUD.Bubbles = 0;
		GameStats.HUD.Kills = 0;
		

		
		base.Reset();
	}
}
