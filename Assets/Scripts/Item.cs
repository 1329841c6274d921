/*
 * Base for pickups. OnStage marks an instance as spawned, and only marked instances are destroyed
 * on cut-in, game over or retry. GameStart only hides the object.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	protected bool staged = false;

	public void GameStart(){
		gameObject.active = false;
	}

	public void OnStage(){
		this.staged = true;
	}

	public void OnStartCutIn(){
		Debug.Log("Item OnStartCutIn");
		DestroyMe();
	}

	public void GameOver(){
		DestroyMe ();
	}

	public void OnRetry(){
		DestroyMe ();
	}

	public void DestroyMe(){
		if (staged) {
			Destroy(gameObject);
		}
	}
}
