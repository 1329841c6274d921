/*
 * Enemy that moves left at 1.5 times the shared scroll speed instead of calling the base movement.
 */
using UnityEngine;

public class EnemyRunning : Enemy {

	public new void Start () {
		base.Start ();
	}
	
	public new void Update () {
		if (onStage) {
			transform.Translate (Vector3.left * PlayNomal.moveSpeed * Time.deltaTime * 1.5f);
		}
	}
}
