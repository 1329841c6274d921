/*
 * Score pickup that scrolls left at the shared speed every frame. MoveItem tweens it within 0.1 s
 * to one of three lane heights chosen at random.
 */
using UnityEngine;

public class ItemScore : Item {

	public float RangeYMax = 50f;
	public float RangeYMin = -50f;
	public float itemPosiTop;
	public float itemPosiCenter;
	public float itemPosiBottom;
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
		transform.Translate (Vector3.left * PlayNomal.moveSpeed * Time.deltaTime);
	}

	public new void OnStage(){
		base.OnStage ();
	}

	public void MoveItem(){
		float[] itemYposi = new float[3];
		itemYposi [0] = this.itemPosiTop;
		itemYposi [1] = this.itemPosiCenter;
		itemYposi [2] = this.itemPosiBottom;

		Vector3 pos = this.gameObject.transform.localPosition;
		
		// Random.Range(0,3) on ints returns 0, 1 or 2, so each lane has an equal chance.
		Vector3 newPos = new Vector3(pos.x, itemYposi[Random.Range(0,3)], pos.z);
		
		iTween.MoveTo(
			this.gameObject,
			iTween.Hash (
				"islocal",true,
				"position", newPos,
				"time", 0.1f,
				"easetype",iTween.EaseType.easeOutQuint,
				"oncomplete", "OnSlideInComplete"
				)
		);
	
	}
	
}
