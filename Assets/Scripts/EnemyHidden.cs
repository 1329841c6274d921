/*
 * Enemy that, once it passes local x 0, rolls a single random chance to switch to its open frame
 * and resize to it. Start reads the open size from the atlas.
 */
using UnityEngine;

public class EnemyHidden : Enemy {

	public float ThresholdOpen = 30;
	public string OpenFrameName = "enemy_manholl2";
	
	private UISprite sprite;
	private bool judged = false;
	private Vector3 openSize;

	// Use this for initialization
	public new void Awake () {
		base.Awake ();
		sprite = gameObject.GetComponent<UISprite>();
	}

	public new void Start(){
		base.Start ();
		var rect = sprite.atlas.GetSprite(OpenFrameName).outer;
		openSize = new Vector3(
			rect.width,
			rect.height,
			transform.localScale.z
		);
	}
	
	// Update is called once per frame
	public new void Update () {
		base.Update ();
		if (!judged) {
			if (transform.localPosition.x < 0f) {
				float random = Random.value;
				// Random.value lies in 0–1. With ThresholdOpen 30, a roll of 0.25 (25) opens and a
				// roll of 0.5 (50) does not, giving about a 30% chance.
				if (random*100 < ThresholdOpen) {
					sprite.spriteName = OpenFrameName;
					transform.localScale = openSize;
				}
				judged = true;
			}
		}
	}

	
}
