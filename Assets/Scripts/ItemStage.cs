/*
 * Stage-point pickup. OnStage places it at a random x and starts a timer, and Update destroys it
 * once TimeLimit seconds pass without a click. A click stops the timer, shrinks the item and flies
 * it to StagePointIcon. The click also sends ApplyStagePoint to gameController at once, and the
 * item is destroyed when the flight ends.
 */
using UnityEngine;

public class ItemStage : Item {
	
	public float RangeXMax = 50f;
	public float RangeXMin = -50f;
	public float TimeLimit = 1f;
	public float MoveSpeedOnApply = 0.5f;
	
	public GameObject StagePointIcon;

	public GameObject gameController;
	public AudioClip clickSE;

	private float passed = 0f;
	private bool pressed = false;
	
	private AudioSource audioSource;
	
	// Use this for initialization
	public void Start () {
		this.audioSource = gameController.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	public void Update () {
		if (this.staged && !this.pressed) {
			this.passed += Time.deltaTime;
			// The comparison is strict, so with TimeLimit 1 the item survives at exactly 1.0 s and
			// goes on the first frame after.
			if (this.TimeLimit < this.passed) {
				Destroy(gameObject);
			}
		}
	}

	public new void OnStage(){
		base.OnStage ();
		float ran = Random.Range (RangeXMin, RangeXMax);
		transform.localPosition = new Vector3 (ran, transform.localPosition.y, transform.localPosition.z);
		this.passed = 0f;
	}

	public void OnClick(){
		// pressed stops a second click from counting twice and also halts the timeout during the
		// flight.
		if(!this.pressed){
			this.pressed = true;
			this.audioSource.PlayOneShot (clickSE);
			iTween.ScaleTo(
				this.gameObject, 
				(transform.lossyScale/2),
				this.MoveSpeedOnApply
			);
			iTween.MoveTo(
				this.gameObject,
				iTween.Hash(
					"position", this.StagePointIcon.transform.position,
					"time", this.MoveSpeedOnApply,
					"oncomplete", "MoveToCompleteHandler"
				)
			);
			this.gameController.SendMessage("ApplyStagePoint");
		}
	}

	public void MoveToCompleteHandler(){
		DestroyMe();
	}
}
