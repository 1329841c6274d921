/*
 * Shows the boss label sprite for the current stage. GameStart resets it to the first name, and
 * OnStageUp picks one of four names by stage number, leaving the sprite unchanged outside 1–4.
 */
using UnityEngine;

public class CutinBoss : MonoBehaviour 
{
	public string SpriteNameLv1 = "1st";
	public string SpriteNameLv2 = "2nd";
	public string SpriteNameLv3 = "3rd";
	public string SpriteNameLv4 = "lastboss";

	private UISprite mySprite;

	void Awake(){
		mySprite = GetComponent<UISprite>();
	}

	public void OnStageUp(int stageLevel){
		switch (stageLevel) {
		case 1:
			mySprite.spriteName = SpriteNameLv1;
			break;
		case 2:
			mySprite.spriteName = SpriteNameLv2;
			break;
		case 3:
			mySprite.spriteName = SpriteNameLv3;
			break;
		case 4:
			mySprite.spriteName = SpriteNameLv4;
			break;
		}
	}

	public void GameStart(){
		mySprite.spriteName = SpriteNameLv1;
	}
}
