/*
 * A chasable mouse spawned on a platform moves through a chain of states in FixedUpdate. It waits
 * frozen until the cat is within 40 units, then glides to TargetPosition, then runs using the base
 * character movement while slowly losing speed. Contact with the cat in the same lane calls
 * MouseHit, which either kills the mouse or slows the cat. The mouse and its arrows are destroyed
 * when the cat dies, when the mouse dies, or when it falls more than 10 units behind the cat.
 */
using UnityEngine;

public class MouseRunnerScript :  CharacterScript,IReset {
	
	bool isActivated;
	bool isReachedToTarget;
	/// <summary>
	/// Speed lost per second while running, rolled once between 0.08 and 0.1.
	/// </summary>
	float speedDecrementFactor;
	
	Vector3 targetPosition;
	public Vector3 TargetPosition{
		get{return targetPosition;}
		set{targetPosition = value;}
	}
	
	
	public void Initialize(Transform InvokerParent){
		
		// Walks up the parent chain to the nearest object with a PlatformScript and uses it as the
		// current platform.
		for(Transform t = InvokerParent;t!=null;t=t.parent)
			if(t.GetComponent<PlatformScript>()){
				currentPlatform = t.gameObject;
				break;
			}
		
		// Runs base setup first so the speed and lane values below are not overwritten by it.
		Start();
		speedDecrementFactor = Random.Range(0.08f,0.1f);
		
		GetComponent<Animator>().speed=0;
		speed = defaultSpeed = GameStats.Cat.defaultSpeed*1.2f;
		
		_currentTrackIndex = 1;
	}
	
	protected override void PlayRunAnimation() {
		if(CatScript.isGameStarted && !visible){
			visible = true;
		}
	}
	
	public override void OnJump() {
		
		base.OnJump();
		jumpVector.y = 2.0f;
	}
	
	public override void OnLaneSwitchExternal(int index){
		
		currentTrackIndex = index;
	}
	
	float lerpIndex=0;
	Vector3 DeathPosition;
	
	void FixedUpdate () {
		
		if(GameStats.Cat.IsAlive==false){
			GetComponent<ArrowsScript>().DestroyArrows() ;
			Destroy(gameObject);
			return ;  
		}
		
		if(!isActivated){
			transform.LookAt(targetPosition);
			// Pushes down 1 unit per step through the CharacterController so the idle mouse
			// settles onto the ground.
			characterController.Move(new Vector3(0,-1,0));
			
			float mousePlayerDist = Vector3.Distance(transform.position,GameStats.Cat.transform.position);
			
			if(mousePlayerDist<40){
				isActivated=true;
				GetComponent<Animator>().speed=1;
			}
		}
		else if(!isReachedToTarget){
			// Keeps the target at the mouse's own height so the glide is horizontal only.
			targetPosition = new Vector3(targetPosition.x,transform.position.y,targetPosition.z);

			
			// Closes a fixed fraction of the gap each step; with a 0.02 s step, that is 8% of the
			// remaining distance.
			transform.position = Vector3.Lerp(transform.position, targetPosition , Time.deltaTime*4);
			transform.LookAt(targetPosition);

			if(Vector3.Distance(transform.position, targetPosition)<1){
				isReachedToTarget=true;
			}
		}	
		else if(!isAlive){
			GameStats.MiceCount--;
			Debug.Log("Mouse Destroyed Error2");
			GetComponent<ArrowsScript>().DestroyArrows() ;
			Destroy(gameObject);
		}
		else{
			
			base.FixedUpdate();
			
			// Slows until the mouse reaches half the cat's default speed; for example, at 0.09 per
			// second it loses 0.9 units of speed in 10 s.
			if(defaultSpeed>GameStats.Cat.defaultSpeed * 0.5f){
				defaultSpeed -= Time.deltaTime * speedDecrementFactor;
				speed = defaultSpeed;
			}
			
			float mousePlayerDist = Vector3.Distance(transform.position,GameStats.Cat.transform.position);
			
			if(mousePlayerDist<5  ){

				// A positive dot product means the mouse is in front of the cat.
				float catDirDot= Vector3.Dot(GameStats.Cat.transform.forward, (transform.position-GameStats.Cat.transform.position).normalized );
				if(catDirDot>0)MouseHit(false);
			}
			
			float dirDot =  Vector3.Dot(GameStats.Cat.transform.forward, (transform.position-GameStats.Cat.transform.position).normalized )  ;
			// Mice behind the cat and more than 10 units away are dropped and counted off
			// MiceCount.
			if(dirDot<0 && Vector3.Distance(GameStats.Cat.transform.position,transform.position)>10 ){
				GameStats.MiceCount--;
				Debug.Log("Mouse Destroyed");
				
				GetComponent<ArrowsScript>().DestroyArrows();
				Destroy(gameObject);
			}			
		}
	}
	
	void Update(){
		
	}

	public  override void Reset(){
		base.Reset();
		visible = false;
	}
	
	void OnCollisionEnter(Collision collision){
		
		if(!isAlive)
			return;
		
		Debug.Log("Mouse OnCollisionEnter "+ collision.gameObject.name);
		if(collision.gameObject.tag == "Cat"){

			Debug.Log("Mouse OnCollisionEnter2");
			MouseHit(true);
		}
	}
	
	/// <summary>
	/// Does nothing unless the cat is in the mouse's lane. The mouse dies if the cat is gliding or
	/// its vertical jump value is strictly between 0 and 1. Otherwise the camera shakes, a cat
	/// speed factor above 0.9 drops to 0.4, and the mouse speeds up to 1.5 times the cat's default
	/// speed.
	/// </summary>
	void MouseHit(bool catKilling = true){
		
		if(GameStats.Cat.currentTrackIndex!=_currentTrackIndex){
			return;
		}
		
		if( GameStats.Cat.isGLiding || (GameStats.Cat.JumpVector.y>0 && GameStats.Cat.JumpVector.y<1)){
			 isAlive=false;
			
			GameStats.DeathPose.ShowMouse( 0);

			// Destroy takes effect at the end of the frame, so the mouse is first lifted 100 units
			// and its controller disabled to keep it out of further contacts.
			transform.position += Vector3.up*100;
			
			GetComponent<CharacterController>().enabled = false;
			GetComponent<ArrowsScript>().DestroyArrows() ;

			GameStats.MiceCount--;
			Debug.Log("GameStats.MiceCount " + GameStats.MiceCount);
			GameStats.Cat.killsCount++;

			GameStats.CamScript.Shake(0.1f,0.01f,false);
			Destroy(gameObject);
		}
		else{
			GameStats.CamScript.Shake(0.12f,0.0075f,true);

			if(GameStats.Cat.speedSlowDownFactor>0.9f){
				GameStats.Cat.speedSlowDownFactor=0.4f;
			}
			defaultSpeed = GameStats.Cat.defaultSpeed *1.5f;
			speed = defaultSpeed;
		}
	}
}
