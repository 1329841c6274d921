/*
 * A follower that scrolls in with the stage, takes a fixed running slot beside the player and
 * repeats the player's jumps. Its status moves from DEFAULT to MOVING (HenchmanStart), then to
 * FOLLOWING (on crossing RunningPositionX), then to DEAD (HenchmanTumble). returnDefault brings it
 * back to DEFAULT with the position, scale and sprite captured in Awake. Messages from the parent
 * relay object and the end line drive these changes, and Player counts FOLLOWING henchmen to
 * decide whether a hit costs a follower or ends the game.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 手下
/// </summary>
public class Henchman : Character {
	
	//Blow Away Time
	public float BreakOutEffectTime = 1f;
	
	//PlayerObject
	public GameObject PlayerObj;
	
	//The order in which to the leader
	public int henchmanOrderNo;
	/// <summary>
	/// Local x where the scroll-in ends; together with RunningPositionZ it gives the slot the
	/// follower is snapped to.
	/// </summary>
	public float RunningPositionX;
	public float RunningPositionZ;
	
	public enum HENCHMAN_STATUS {
		DEFAULT,
		MOVING,
		FOLLOWING,
		DEAD
	}
	public HENCHMAN_STATUS status;
	
	private Player player;
	private Vector3 defaultPosition;
	private Vector3 defaultSize;
	private bool disable;
	private string defaultSpriteName;
	
	public float JumpDelay = 0.1f;
	
	public int depth = 2;
		
	/// <summary>
	/// The position, scale and sprite name read here are what returnDefault restores, so they are
	/// taken before anything moves the henchman.
	/// </summary>
	public void Awake(){
		base.Awake();
		spriteAnimation = gameObject.GetComponent<UISpriteAnimation>();
		sprite = gameObject.GetComponent<UISprite>();
		player = PlayerObj.GetComponent<Player>();
		// fields
		defaultSpriteName = sprite.spriteName;
		defaultSize = transform.localScale;
		defaultPosition = transform.localPosition;
		
	}
	
	public void Start(){
  		init();
	}
	
	public void Update () {
		
		// Only MOVING needs per-frame work; in the other states this script does nothing each
		// frame.
		switch(status){
		case HENCHMAN_STATUS.MOVING:
			updateMove();
			break;
		}
			
	}
	
	public void OnCollisionEnter(Collision collision){
		// A collision counts as landing only while FOLLOWING, so a henchman scrolling in or flying
		// off never lands.
		if(status == HENCHMAN_STATUS.FOLLOWING) {
			land();	
		}
	}	
	
	/// <summary>
	/// Game starts.
	/// </summary>
	public void GameStart(){
		returnDefault();
	}
	
	protected void land(){
		if(enabled == true) {
			base.land();	
		}
	}
	
	/// <summary>
	/// Henchman starts.
	/// </summary>
	public void HenchmanStart(){
		status = HENCHMAN_STATUS.MOVING;
	}
	
	/// <summary>
	/// Henchman Message.
	/// </summary>
	public void HenchmanJump(int jumpCount){
		// Only an enabled, following henchman echoes the player's jump; the jumpCount argument is
		// not used.
		if(status != HENCHMAN_STATUS.FOLLOWING) {
			return;	
		}
		if(enabled == false) {
			return;	
		}
		
		// Waiting JumpDelay (0.1 s by default) makes followers jump just after the player.
		StartCoroutine(delayJump());
	}
	
	/// <summary>
	/// Henchman  Damege.
	/// </summary>
	public void HenchmanDamege(){
	}
	
	/// <summary>
	/// Henchman rolling.
	/// </summary>
	public void HenchmanTumble(){
		status = HENCHMAN_STATUS.DEAD;
		
		// Stops running tweens first so they do not fight the spin and fly-off that follow.
		iTween.Stop(gameObject);
		
		// Loops a 0.1 s rotation so the henchman keeps spinning while the move below carries it
		// away.
		iTween.RotateTo(gameObject, iTween.Hash(
			"z", transform.rotation.z + 180, 
			"time", 0.1f, 
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.loop));
		
		Vector3 nowPos = gameObject.transform.localPosition;
		// From local (100, 0, 0) the target is (-400, 640, -500), which it reaches over
		// BreakOutEffectTime seconds.
		Vector3 targetPos = new Vector3(nowPos.x - 500, nowPos.y + 640, nowPos.z - 500);
		
		iTween.MoveTo(gameObject, 
			iTween.Hash("islocal",true, "position", targetPos, "time", BreakOutEffectTime, "oncomplete", "OnRemoveEffectComplete"));
	}
	
	public void HenchmanScreenOut(){
		returnDefault();
	}
	
	/// <summary>
	/// iTween calls this when the fly-off ends. returnDefault's iTween.Stop also ends the looping
	/// spin.
	/// </summary>
	private void OnRemoveEffectComplete(){
		Debug.Log("henchman: OnRemoveEffectComplete");
		returnDefault();
	}
	
	public void HenchmanDamegeAfter(){
		spriteAnimation.enabled = true;
	}
	
	private void tumble(GameObject obj, string name) {
		iTween.Stop(obj);
		UISprite sprite = obj.GetComponent<UISprite>();
		
		sprite.spriteName = name + 1;
		obj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
		
	}
	
	/// <summary>
	/// Updates the move.
	/// </summary>
	private void updateMove(){
		//DynamicsEngineあり
		transform.Translate(Vector3.left * PlayNomal.moveSpeed * Time.deltaTime);
		
		if(disable == true) {
			return;
		}
		
		// While the player is blinking from damage, or after game over, the henchman keeps
		// scrolling but does not take its slot.
		if(player.damageFlg || GameMaster.IsGameOver()) {
			//キャラが走ることのみをやめる。ステージ割り出しなどは必要
			return;
		}
		
		// With RunningPositionX at -50, a henchman that scrolls to x -51 switches to following.
		if(gameObject.transform.localPosition.x < RunningPositionX) {
			switchFollowing();
		}
		
	}
	
	/// <summary>
	/// Switchs the following.
	/// </summary>
	private void switchFollowing(){
		status = HENCHMAN_STATUS.FOLLOWING;
		
		// Freezing X holds the follower in its slot while vertical motion stays free; the |= keeps
		// any constraints already set.
		rigidbody.constraints |= RigidbodyConstraints.FreezePositionX;
		
		// Snaps to the exact slot, discarding the overshoot from this frame's scroll.
		transform.localPosition = new Vector3(RunningPositionX, transform.localPosition.y, RunningPositionZ);
		spriteAnimation.enabled = true;
		
	}
	
	/// <summary>
	/// Returns the default.
	/// </summary>
	private void returnDefault(){
		// Resets to the state captured in Awake, with the animation off, so the henchman can be
		// reused.
		status = HENCHMAN_STATUS.DEFAULT;
		iTween.Stop(gameObject);
		
		transform.rotation = Quaternion.Euler(Vector3.zero);
		
		transform.localPosition = defaultPosition;
		transform.localScale = defaultSize;
		
		spriteAnimation.enabled = false;
		sprite.spriteName = defaultSpriteName;
		
		disable = false;

	}	
		
	/// <summary>
	/// Delayed jump.
	/// </summary>
	/// <returns>The jump.</returns>
	IEnumerator delayJump() {
		yield return new WaitForSeconds(JumpDelay);
		jump();
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	private void init(){
		// Start zeroes the inherited jump counter and applies the configured draw depth to the
		// sprite.
		jumpCount = 0;
		sprite.depth = depth;
	}
	
	
}
