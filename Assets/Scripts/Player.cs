/*
 * Controls the player character. Taps make it jump and tell the henchmen to follow. Trigger
 * contacts collect score items or register enemy hits. A hit either spends a following henchman or
 * ends the game with a tumble animation. Score items call into the PlayNomal controller, and every
 * sound plays through the AudioSource on the play root. Cut-in messages pause tap input, and
 * damageFlg marks a short invulnerable blink that Henchman also reads.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player.
/// </summary>
public class Player : Character {

	public GameObject mover;
	
	public GameObject Henchmans;
	
	/// <summary>
	/// Supplies both the PlayNomal controller and the AudioSource looked up in Awake.
	/// </summary>
	public GameObject playRootObject;
	
	/// <summary>
	/// cameraObject.
	/// </summary>
	public Camera cameraObj;
	
	/// <summary>
	/// AudioClip.
	/// </summary>
	public AudioClip damegeSE;
	public AudioClip scoreSE;
	public AudioClip jumpSE;
	public AudioClip Jump2SE;
	public AudioClip GameOverSE;
	
	
	//Blink time per blink
	public float DamegeBlinkInterval = 0.1f;
	
	//Duration of the rotation movement
	public float TumbleDuration = 1f;
	
	/// <summary>
	/// Damage flag.
	/// </summary>
	public bool damageFlg = false;
	
	private PlayNomal gameController;
	
	private Ray ray;
	private RaycastHit hit;
	
	private bool isCutIn = false;

	private AudioSource audioSource;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake(){
		
		base.Awake();
		
		gameController = playRootObject.GetComponent<PlayNomal>();
		
		audioSource = playRootObject.GetComponent<AudioSource>();
		
	}
	
	public void Start(){
  		init();
	}
	

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update () {
		// Taps are ignored unless GameMaster reports play and no cut-in is running.
		if(!GameMaster.IsPlay()) {
			return;
		}
		
		if(isCutIn) {
			return;
		}
			
		//タッチ(画面タップ)時にジャンプする
		if(Input.GetMouseButtonDown(0)){
			
			
			ray = cameraObj.ScreenPointToRay(Input.mousePosition);
			
			
			// Casts a ray up to 110 units through the tap point. Hitting a UI or ItemStage object
			// means a button press, not a jump; a tap that hits nothing still jumps.
			if (Physics.Raycast(ray, out hit, 110f)) {
				
				//これらにヒットしたらジャンプしない
				if(hit.transform.tag.Equals("UI") || hit.transform.tag.Equals("ItemStage")) {
					return;
				}
			}
			
			// A jumpCount below 2 allows the jump, and the count as it stands after jump is
			// relayed through Charas.BroadcastJump.
			if(jumpCount < 2) {
				jump();
				Henchmans.SendMessage("BroadcastJump", jumpCount);
			}
		}
	}
	
	protected void jump() {
		base.jump();
		// The sound depends on the count Character leaves after base.jump: above 1 plays Jump2SE,
		// otherwise jumpSE.
		if(1 < jumpCount) {
			audioSource.PlayOneShot(Jump2SE);	
		} else {
			audioSource.PlayOneShot(jumpSE);
		}
	}


	public void OnCollisionEnter(Collision collision)
	{
		// Any physical collision counts as landing, whatever was hit; items and enemies come in
		// through triggers instead.
		land();	
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		onCollision(collider.gameObject);
	}
	
	void OnCollisionExit(Collision collision){
		if(GameMaster.IsGameOver()) {
			return;
		}
		if(collision.transform.tag.Equals("Enemy")) {
			onEnemyCollisionExit(collision);
		}
	}
	
	
	public void OnStartCutIn(){
		isCutIn = true;
	}
	
	public void OnCutInEffectComplete(){
		isCutIn = false;
	}
	
	
	/// <summary>
	/// After game over, contacts are ignored, so no item is scored and no enemy can end the game a
	/// second time.
	/// </summary>
	protected void onCollision(GameObject colliderObj){
		if(GameMaster.IsGameOver()) {
			return;
		}
		if(colliderObj.tag.Equals("ItemScore")) {
			// The item is destroyed before scoring so the same pickup cannot count twice.
			Destroy(colliderObj);
			gameController.AddScore();
			gameController.GetPointEffectStart();
			audioSource.PlayOneShot(scoreSE);
		} else if(colliderObj.tag.Equals("Enemy")) {
			onEnemyCollisionEnter(colliderObj);
		} 
	}
	
	private void onEnemyCollisionEnter(GameObject colliderObj){
		Enemy enemy = colliderObj.GetComponent<Enemy>();
		// The first contact sets hit even during invulnerability, so an enemy touched while
		// blinking never hurts later; a repeat contact marks it ignored.
		if(enemy.hit == false) {
			enemy.hit = true;	
			
			if(damageFlg == true) {
				return;	
			}
			
			Henchmans.SendMessage("BroadcastDamege");
			
			// Only FOLLOWING henchmen protect the player. With two followers, the first hit leaves
			// one, the second leaves none and the third calls GameMaster.GameOver and tumbles.
			int henchmanCount = getHenchmanCount();
			if(0 < henchmanCount) {
				StartCoroutine(damageEffect());
				Henchmans.SendMessage("BroadcastTumble");
			} else {
				GameMaster.GameOver();
				tumble();
			}
		} else {
			enemy.ignored = true;	
		}
		
	
	}
	
	private void onEnemyCollisionExit(Collision collision){
		Enemy enemy = collision.gameObject.GetComponent<Enemy>();
		if(enemy.ignored) {
			return;	
		}
	}
	
	
	/// <summary>
	/// Blinks the sprite off, on, off and on at DamegeBlinkInterval steps. At 0.1 s, damageFlg
	/// stays set for 0.3 s, blocking further damage and keeping henchmen from taking their slots.
	/// </summary>
	IEnumerator damageEffect() {
		damageFlg = true;
		sprite.enabled = false;
		audioSource.PlayOneShot(damegeSE);
		
		yield return  new WaitForSeconds(DamegeBlinkInterval);
		
		sprite.enabled = true;
		
		yield return  new WaitForSeconds(DamegeBlinkInterval);
  		
		sprite.enabled = false;
		
		yield return  new WaitForSeconds(DamegeBlinkInterval);
		
		sprite.enabled = true;
		
		damageFlg = false;
		
	    yield break;
    }
	
	
	/// <summary>
	/// Rolling
	/// </summary>
	private void tumble(){
		// Stops tweens and the animation, shows the jump frame and rotates to 270 degrees over
		// TumbleDuration. OnTumbleComplete then sends OnTumbleFinish to the play root.
		audioSource.PlayOneShot(GameOverSE);
		
		//iTween thread killer
		iTween.Stop(gameObject);
		spriteAnimation.enabled = false;
		
		ScUtil.SetSpriteFrameName(gameObject, sprite, jumpSpriteFrameName);
		
		iTween.RotateTo(gameObject, iTween.Hash(
			"z", 270, 
			"time", TumbleDuration, 
			"easetype", iTween.EaseType.easeOutQuad,
			"oncomplete", "OnTumbleComplete"));
		
	
	}
	
	private void OnTumbleComplete(){
		playRootObject.SendMessage("OnTumbleFinish");
	}
	
	
	/// <summary>
	/// Run once from Start: clears jump, damage and cut-in state and calls land so the player
	/// begins grounded.
	/// </summary>
	private void init(){
		jumpCount = 0;
		damageFlg = false;
		isCutIn = false;
		land();
	}
	/// <summary>
	/// Gets the henchman count.
	/// </summary>
	/// <returns>The henchman count.</returns>
	private int getHenchmanCount(){
		// Every child of Henchmans is expected to carry a Henchman component; only those in
		// FOLLOWING are counted.
		int count = 0;
		
		int henchmanCount = Henchmans.transform.childCount;
		
		Henchman henchman;
		
		for(int i= 0; i < henchmanCount; i++) {
			henchman = Henchmans.transform.GetChild(i).GetComponent<Henchman>();
			if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING) {
				count++;	
			}
		}
		
		return count;
	}
	
}
