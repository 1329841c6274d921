/*
 * isIphone4 matches only a screen exactly 960 wide by 640 high, so 640 by 960 is false.
 * SetSpriteFrameName sets a frame and scales the object to that frame's size, keeping z.
 */
using UnityEngine;

public static class ScUtil {
	public const float iphone4Width = 960f;
	public const float iphone4Height = 640f;

	public static bool isIphone4(){
		return Screen.width == iphone4Width && Screen.height == iphone4Height ;
	}
	
	public static void SetSpriteFrameName(GameObject obj , UISprite sprite, string name){
		sprite.spriteName = name;
		var rect = sprite.atlas.GetSprite(name).outer;
		
		obj.transform.localScale = new Vector3 (
			rect.width,
			rect.height,
			obj.transform.localScale.z
			);
	}
}
