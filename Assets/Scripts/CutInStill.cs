/*
 * On a screen exactly 960 by 640, Awake switches this object's UISprite to IPhone4SpriteName and
 * resizes the object to that frame. On any other screen the sprite set in the scene stays.
 */
using UnityEngine;

public class CutInStill : MonoBehaviour {

	public string IPhone4SpriteName = "cutin_still_iphon4";

	// Use this for initialization
	public void Awake () {

		if (ScUtil.isIphone4()) {

			var sprite = this.gameObject.GetComponent<UISprite> ();
			sprite.spriteName = this.IPhone4SpriteName;
			var rect = sprite.atlas.GetSprite (this.IPhone4SpriteName).outer;

			this.transform.localScale = new Vector3 (
					rect.width,
					rect.height,
					1
			);
			
		}
		
	}
}
