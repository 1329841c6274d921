/*
 * Plays the stage-clear cut-in as a chain of iTween callbacks. OnStartCutIn plays StartSE and
 * slides SlideInSprite to the centre over SlideInSpeed seconds; OnSlideInComplete then slides it
 * on over SlideOutSpeed seconds. OnSlideOutComplete plays StillSE and starts ShowStill, which
 * shows the still and bonus image for DurationShowStill seconds. ShowStill then restores the slide
 * sprite's start x saved in Awake, hides this object and broadcasts OnCutInEffectComplete from
 * rootObject. OnStageUp chooses which bonus image the still shows.
 */
using UnityEngine;
using System.Collections;

public class CutInEffect : MonoBehaviour {

	public AudioClip StartSE;
	public AudioClip StillSE;

	public GameObject SlideInSprite;
	public GameObject CutInStill;
	public GameObject CutInBonus;

	public GameObject rootObject;
	public GameObject playRootObject;

	private UISprite BonusSplite;
	private float slideInSpriteStartX;
	private AudioSource audioSource;

	public float SlideInSpeed = 2f;
	public float SlideOutSpeed = 0.2f;
	public float DurationShowStill = 1f;

	public string SpriteNameLv1 = "bonus100";
	public string SpriteNameLv2 = "bonus250";
	public string SpriteNameLv3 = "bonus500";
	public string SpriteNameLv4 = "bonus1000";

	void Awake(){
		slideInSpriteStartX = SlideInSprite.transform.localPosition.x;
		audioSource = playRootObject.GetComponent<AudioSource>();
		BonusSplite = CutInBonus.GetComponent<UISprite> ();
	}	

	// Use this for initialization
	void Start () {
		Debug.Log("cutineffects start");
	}
	
	public void OnStartCutIn () {
		Debug.Log("cutineffects OnStartCutIn");
		this.CutInStill.SetActiveRecursively (false);
		this.CutInBonus.SetActiveRecursively (false);
		this.SlideInSprite.active = true;
		audioSource.PlayOneShot (StartSE);
		iTween.MoveTo (
			this.SlideInSprite,
			iTween.Hash(
				"islocal",true,
				"position",Vector3.zero,
				"time", SlideInSpeed,
				"easetype",iTween.EaseType.easeOutQuint,
				"oncomplete", "OnSlideInComplete",
				"oncompletetarget", gameObject
			)
		);
	}
	public void OnSlideInComplete(){
		Debug.Log ("OnSlideInComplete");
		// The target x equals the sprite's localScale.x, which is its width because NGUI sizes
		// sprites by scale, so the sprite leaves one width right of centre.
		iTween.MoveTo (
			this.SlideInSprite,
			iTween.Hash (
				"islocal",true,
				"position", new Vector3 (this.SlideInSprite.transform.localScale.x, 0f, 0f),
				"time", SlideOutSpeed,
				"oncomplete", "OnSlideOutComplete",
				"oncompletetarget", gameObject
				)
		);
	}

	public void OnSlideOutComplete(){
		Debug.Log("OnSlideOutComplete");
		audioSource.PlayOneShot (StillSE);
		StartCoroutine(ShowStill());
	}

	public IEnumerator ShowStill(){
		this.CutInStill.SetActiveRecursively(true);
		this.CutInBonus.SetActiveRecursively(true);
		iTween.ScaleFrom(this.CutInBonus, (this.CutInBonus.transform.localScale)/2,0.5f);
		yield return new WaitForSeconds( DurationShowStill );
		
		this.CutInStill.SetActiveRecursively(false);
		this.CutInBonus.SetActiveRecursively(false);
		this.SlideInSprite.transform.localPosition = new Vector3(slideInSpriteStartX, 0f, 0f);
		// Deactivating this object ends the coroutine at its next yield. No yield follows, so the
		// broadcast below still runs.
		gameObject.SetActiveRecursively(false);
		//親にメッセージを送る
		this.rootObject.BroadcastMessage ("OnCutInEffectComplete");
	}

	/// <summary>
	/// Receives the number of the stage just cleared. Values outside 1–4 keep the previous bonus
	/// image.
	/// </summary>
	public void OnStageUp(int stageNum){
		switch (stageNum) {
		case 1:
			this.BonusSplite.spriteName = SpriteNameLv1;
			break;
		case 2:
			this.BonusSplite.spriteName = SpriteNameLv2;
			break;
		case 3:
			this.BonusSplite.spriteName = SpriteNameLv3;
			break;
		case 4:
			this.BonusSplite.spriteName = SpriteNameLv4;
			break;
		}
	}

	public void GameStart(){
		this.BonusSplite.spriteName = SpriteNameLv1;
	}
}
