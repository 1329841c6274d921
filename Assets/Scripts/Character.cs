/*
 * Base behaviour for a jumping character, which needs UISprite, UISpriteAnimation and Rigidbody
 * components. jump launches it upward and picks a jump or spin frame, and rotate spins it with
 * iTween. land stops the spin and resumes the run animation. jumpCount counts jumps since the last
 * landing and links the three methods.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	public string jumpSpriteFrameName;
	public string rotateSpriteFrameName;
	
	protected UISpriteAnimation spriteAnimation;
	protected UISprite sprite;
	public GameObject Effect;
	
	protected int jumpCount;
	
	public void Awake(){
		sprite = gameObject.GetComponent<UISprite>();
		spriteAnimation = gameObject.GetComponent<UISpriteAnimation>();
	}
	
	protected void jump(){
		jumpCount++;
		spriteAnimation.enabled = false; 

		
		Vector3 v = new Vector3(0f,3.5f,0f);
		rigidbody.velocity = v;
		
		string sprite_frame_name = null;
		
		// Only the second jump since landing uses the spin frame and starts rotating. The first
		// jump and any later one show the jump frame, and the frame's size becomes the object's
		// scale.
		if(2 == jumpCount){
			sprite_frame_name = rotateSpriteFrameName;
			rotate();
		}else{
			sprite_frame_name = jumpSpriteFrameName;
		}
		sprite.spriteName = sprite_frame_name;
		var sprite_frame_size = sprite.atlas.GetSprite(sprite_frame_name).outer;
		transform.localScale = new Vector3 (
			sprite_frame_size.width,
			sprite_frame_size.height,
			1
			);
	}
	
	protected void rotate(){
		iTween.RotateTo(this.gameObject, iTween.Hash ( 
		                                              "z", transform.rotation.z - 180f,
		                                              "time", 0.1f, 
		                                              "easetype", iTween.EaseType.linear,
		                                              "looptype", iTween.LoopType.loop
		                                              )
		                );
	}
	
	protected void land(){
		if (GameMaster.IsGameOver()) {
			return;
		}
		// After game over, landing is skipped, so the character keeps its last frame and any spin.
		jumpCount = 0;
		iTween.Stop(this.gameObject);
		transform.rotation = Quaternion.Euler(Vector3.zero);
		spriteAnimation.enabled = true;
	}
}
