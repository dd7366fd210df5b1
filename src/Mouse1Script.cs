/*
 * A bag-carrying mouse character registers itself as the static instance and starts hidden. It
 * becomes visible once the game starts and runs at 1.5 times its default speed while within 15
 * units of the cat. It jumps when it bumps another character. Reset puts it back at a fixed start
 * position.
 */
using UnityEngine;

public class Mouse1Script : CharacterScript, IReset {
	
	public static Mouse1Script instance;
	
	void Awake(){
		instance = this;
		visible = false;
		// Awake runs once per instance, so this 1.4 multiplier is applied only once.
		jumpForwardSpeed *=1.4f;
	}
	
	protected override void PlayRunAnimation() {
		animation.Play("MouseWithBagRun",PlayMode.StopAll);
		
		if(CatScript.isGameStarted && !visible){
			visible = true;
		}

		if(  Vector3.Distance(GameStats.Cat.transform.position, transform.position)<15){
			speed = defaultSpeed * 1.5f;
		}
		else{
			speed = defaultSpeed;
		}
	}
	
	public override void OnJump() {
		
		base.OnJump();
		jumpVector.y = 2.0f;
	}
	
	public override void OnLaneSwitchExternal(int index){
		
		currentTrackIndex = index;
	}
	
	public override void Reset(){
		transform.position = new Vector3(-3.65f,-0.4f,5.07f);
		base.Reset();
		visible = false;
		
		animation["MouseWithBagStole"].time=0;
		animation.Stop();
	}
	
	void OnCollisionEnter(Collision collision){
		
		if(collision.transform.GetComponent<CharacterScript>())
			OnJump();
	}
}
