using UnityEngine;

public class Enemy : MonoBehaviour {
	//キャラが直前で避けたかどうか
	public bool hit;
	//色索されないへんちくりん
	public bool ignored;
	protected bool onStage;

	// Use this for initialization
	public void Awake () {
	
	}

	// Use this for initialization
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		// Enemies stay still until StartMove sets onStage.
		if (onStage) {
			transform.Translate (Vector3.left * PlayNomal.moveSpeed * Time.deltaTime);
		}
	}

	//ゲーム開始時
	public void GameStart() {
		// 非表示
		gameObject.active = false;
	}

	public void GameOver() {
		DestroyEnemy ();
	}
	
	public void StartMove(){
		onStage = true;
	}

	public void OnStartCutIn(){
		DestroyEnemy ();
	}
	public void OnCutInEffectComplete(){
	}

	public void OnRetry(){
		DestroyEnemy ();
	}

	/// <summary>
	/// Only enemies that got StartMove are destroyed; one that never moved survives game over,
	/// retry and cut-in.
	/// </summary>
	public void DestroyEnemy(){
		if (onStage) {
			Destroy (gameObject);
		}
	}

}
