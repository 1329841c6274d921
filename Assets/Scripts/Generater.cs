/*
 * Spawns scenery, enemies, items and henchmen on request. Ground and sky strips are laid end to
 * end: each new or reused strip goes one stageWidth after the strip recorded as last for its tag,
 * then becomes the last. Enemy, item and henchman spawns come from the messages PlayNomal sends to
 * its gen object, and PlayNomal uses enemy indices 0–2.
 */
using UnityEngine;

public class Generater : MonoBehaviour {

	public Transform mover;
	public Transform mover2;
	public GameObject charas;
	public GameObject Enemies;
	public GameObject currentLastStage;
	public GameObject currentLastStageSky;
	public GameObject BottomBasePanel;

	public GameObject Henchmans;
	public GameObject ItemsObj;

	public GameObject itemScore;
	public GameObject itemStage;

	public GameObject stagePref;
    public GameObject stageSkyPref;

	public GameObject Enemy1;
	public GameObject Enemy2;
	public GameObject Enemy3;

	public float itemPosiTop;
	public float itemPosiCenter;
	public float itemPosiBottom;

	private int initCreateBackNum = 1;
    private GameObject[] enemyObjs;
    private float stageWidth;
    private float[] itemYposi;

	public void Awake(){
        // A strip is twice the width of its Back1/BackA child, so a BackA scale x of 500 gives
        // 1000.
        stageWidth = stagePref.transform.FindChild("Back1").FindChild ("BackA").localScale.x * 2f;

        for(int i = 0 ; i < initCreateBackNum ; i++) {
            this.backStageGenerate(this.stagePref);
            this.backStageGenerate(this.stageSkyPref);
        }
		enemyObjs = new GameObject[3];
		enemyObjs [0] = Enemy1;
		enemyObjs [1] = Enemy2;
		enemyObjs [2] = Enemy3;
		itemYposi = new float[3];
		itemYposi [0] = itemPosiTop;
		itemYposi [1] = itemPosiCenter;
		itemYposi [2] = itemPosiBottom;
		Resources.UnloadUnusedAssets ();
	}
	
    private void backStageGenerate(GameObject stageBack){

        GameObject obj = Instantiate (stageBack) as GameObject;

        if (obj.transform.tag.Equals("Backs")) {
            obj.transform.parent = this.mover;
        } else if (obj.transform.tag.Equals("Back_skys")) {
            obj.transform.parent = this.mover2;
        }
        // Setting a parent keeps the world transform, so the prefab's local scale is applied
        // again. The spawn methods below reapply scale and position for the same reason.
        obj.transform.localScale = stageBack.transform.localScale;

		this.setBackStagePosition (obj);
	}
	
	/// <summary>
	/// Moves an existing strip to the end of its chain instead of creating one. With the last
	/// ground strip at x 1000 and stageWidth 1000, it goes to 2000 and becomes the new last.
	/// </summary>
	public void ReuseBackStage(GameObject stage){
		this.setBackStagePosition (stage);
	}
	
	/// <summary>
	/// Starts the first child of Henchmans whose Henchman status is DEFAULT, then stops looking. If
	/// no child is idle, nothing spawns, and every child needs a Henchman component.
	/// </summary>
	public void HenchmanGenerate(){
		int childCount = Henchmans.transform.childCount;
		Transform child;
		Henchman henchman;
		for (int i = 0; i < childCount; i++) {
			child = Henchmans.transform.GetChild(i);
			henchman = child.GetComponent<Henchman>();
			if (Henchman.HENCHMAN_STATUS.DEFAULT == henchman.status) {
				child.gameObject.SendMessage("HenchmanStart");
				break;
			}
		}	
	}

	/// <summary>
	/// index picks Enemy1 to Enemy3 (0–2). StartMove marks the clone as on stage, so it scrolls and
	/// can later be destroyed, unlike the template.
	/// </summary>
	public void EnemyGenerate(int index){
		GameObject enemyObj = enemyObjs [index];
		GameObject obj = Instantiate (enemyObj) as GameObject;
		obj.transform.parent = Enemies.transform;
		obj.transform.localScale = enemyObj.transform.localScale;
		obj.transform.localPosition = enemyObj.transform.localPosition;
		obj.SendMessage ("StartMove");
	}
	
	public void ItemScoreGenerate(){
		GameObject obj = Instantiate(itemScore) as GameObject;
		obj.transform.parent = ItemsObj.transform;
		obj.transform.localScale = itemScore.transform.localScale;
		obj.transform.localPosition = itemScore.transform.localPosition;
		// OnStage marks the clone as destroyable, and MoveItem sends it to a random lane.
		obj.SendMessage ("OnStage");
		obj.SendMessage ("MoveItem");
	}

	public void ItemStageGenerate(){
		GameObject obj = Instantiate(itemStage) as GameObject;
		obj.transform.parent = BottomBasePanel.transform;
		obj.transform.localScale = itemStage.transform.localScale;
		obj.transform.localPosition = itemStage.transform.localPosition;
		// Stage items sit under BottomBasePanel. Their OnStage picks a random x and restarts the
		// timeout.
		obj.SendMessage ("OnStage");
	}

	private void setBackStagePosition(GameObject stage) {

        if (stage.transform.tag.Equals("Backs")) {
            stage.transform.localPosition = new Vector3(
                this.currentLastStage.transform.localPosition.x + stageWidth,
                this.currentLastStage.transform.localPosition.y,
                this.currentLastStage.transform.localPosition.z
            );
            this.currentLastStage = stage;
        } else if (stage.transform.tag.Equals("Back_skys")) {
            stage.transform.localPosition = new Vector3(
                this.currentLastStageSky.transform.localPosition.x + stageWidth,
                this.currentLastStageSky.transform.localPosition.y,
                this.currentLastStageSky.transform.localPosition.z
                );
            this.currentLastStageSky = stage;
        }
    }

}
