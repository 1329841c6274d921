/*
 * Shows a points sprite beside the player for one second after a score, choosing the sprite name
 * and width from the stage level.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Point effect.
/// </summary>
public class PointEffect : MonoBehaviour
{
	public string SpriteNameLv1 = "5";
	public string SpriteNameLv2 = "10";
	public string SpriteNameLv3 = "25";
	public string SpriteNameLv4 = "50";
    float posiY;
    float posiX;
    public GameObject player;
	
	private float[] Xsize;
	
	private UISprite mSprite;

    // Use this for initialization
    void Awake()
    {
        mSprite = GetComponent<UISprite>();
		// Widths are indexed by level minus one: level 1 is 57 wide and levels 2–4 are 80, with
		// the height fixed at 42 in PlayEffect.
		Xsize = new float[]{57,80,80,80};
    }

    // Update is called once per frame
    void Update()
    {
        posiY = player.transform.position.y;
		posiX = player.transform.position.x;

        // Follows the player each frame, offset 0.1 right and 0.35 up in world units, with z
        // forced to 0.
        gameObject.transform.position = new Vector3(posiX + 0.1f, posiY + 0.35f, 0);

    }
	
	/// <summary>
	/// Plaies the effect.
	/// </summary>
	/// <param name="stageLevel">Stage level.</param>
	public void PlayEffect(int stageLevel) {
		gameObject.active = true;
		// Levels above 4 are clamped, so level 7 shows the level 4 sprite; level 1 maps to
		// Xsize[0], so the code expects at least 1.
		if(4 < stageLevel) {
			stageLevel = 4;
		}
		
		switch(stageLevel) {
		case 1:
			mSprite.spriteName = SpriteNameLv1;
			break;
		case 2:
			mSprite.spriteName = SpriteNameLv2;
			break;
		case 3:
			mSprite.spriteName = SpriteNameLv3;
			break;
		case 4:
			mSprite.spriteName = SpriteNameLv4;
			break;
		}
		
		mSprite.transform.localScale = new Vector3(Xsize[stageLevel - 1], 42, 1);
		
		// Starts the coroutine by name; after one second it deactivates the object again.
		StartCoroutine("EffectStart");
	}
	
	private IEnumerator EffectStart() {
		yield return new WaitForSeconds(1f);
		gameObject.active = false;
	}
}
