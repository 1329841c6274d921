/*
 * Sets the sprites of two background pieces to match the stage level, and can start a half-second
 * tween on request.
 */
using UnityEngine;

public class BackStage : MonoBehaviour {
	
	public GameObject BackA;
	public GameObject BackB;
	
	public string SpriteNamePrefixLv1;
	public string SpriteNamePrefixLv2;
	public string SpriteNamePrefixLv3;
	public string SpriteNamePrefixLv4;
	
	private UISprite backASprite;
	private UISprite backBSprite;
	
	void Start () {
		backASprite = BackA.GetComponent<UISprite>();
		backBSprite = BackB.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Each level picks a prefix, and the two pieces get that prefix with 1 and 2 appended, so
	/// prefix "bg" gives "bg1" and "bg2". A stage outside 1–4 leaves the prefix null, which
	/// concatenation treats as empty, giving "1" and "2".
	/// </summary>
	public void OnStageUp(int stage) {
		string spriteNamePrefix = null;
		switch(stage) {
		case 1:
			spriteNamePrefix = SpriteNamePrefixLv1;
			break;
		case 2:
			spriteNamePrefix = SpriteNamePrefixLv2;
			break;
		case 3:
			spriteNamePrefix = SpriteNamePrefixLv3;
			break;
		case 4:
			spriteNamePrefix = SpriteNamePrefixLv4;
			break;
		}
		backASprite.spriteName = spriteNamePrefix + 1;
		backBSprite.spriteName = spriteNamePrefix + 2;

	}
	
	public void ChangeBackStage(){
		// iTween drives a value from 0 to 1 over 0.5 s and calls UpdateHandler and CompleteHandler
		// on this GameObject by message name.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f,
			"onupdate", "UpdateHandler", "oncomplete", "CompleteHandler"));
	}

}
