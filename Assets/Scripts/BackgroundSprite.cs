using UnityEngine;

/// <summary>
/// Background sprite.
/// </summary>
public class BackgroundSprite : MonoBehaviour {
	
	private const string iphone4SpriteName = "title_4s";
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		// On iPhone 4 the title sprite is swapped and rescaled to the ScUtil iPhone 4 size.
		if(ScUtil.isIphone4()) {
			UISprite sp = GetComponent<UISprite>();
			sp.spriteName = iphone4SpriteName;
			transform.localScale = new Vector3(ScUtil.iphone4Width,ScUtil.iphone4Height,0);
		}
	}
}
