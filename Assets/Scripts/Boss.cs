/*
 * Swaps the boss's sprite animation between four name prefixes. Awake caches the
 * UISpriteAnimation, GameStart resets it to the level-one prefix, and OnStageUp selects a prefix
 * by stage number.
 */
using UnityEngine;

public class Boss : MonoBehaviour {
	public string SpriteNamePrefixLv1 = "boss_alpha";
	public string SpriteNamePrefixLv2 = "boss_bravo";
	public string SpriteNamePrefixLv3 = "boss_charlie";
	public string SpriteNamePrefixLv4 = "boss_delta";

	private UISpriteAnimation spriteAnimation;

	// Use this for initialization
	public void Awake () {
		this.spriteAnimation = gameObject.GetComponent<UISpriteAnimation>();
	}
	
	/// <summary>
	/// Only stages 1 to 4 change the prefix. Any other number leaves the current one, so the
	/// level-four animation stays after stage 4.
	/// </summary>
	public void OnStageUp (int stageLevel) {
		switch (stageLevel) {
		case 1:
			this.spriteAnimation.namePrefix = SpriteNamePrefixLv1;
			break;
		case 2:
			this.spriteAnimation.namePrefix = SpriteNamePrefixLv2;
			break;
		case 3:
			this.spriteAnimation.namePrefix = SpriteNamePrefixLv3;
			break;
		case 4:
			this.spriteAnimation.namePrefix = SpriteNamePrefixLv4;
			break;
		}
	}
	
	public void GameStart(){
		this.spriteAnimation.namePrefix = SpriteNamePrefixLv1;
	}
}
