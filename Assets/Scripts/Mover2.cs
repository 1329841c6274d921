using UnityEngine;

/// <summary>
/// Delayed Mover
/// </summary>
public class Mover2 : MonoBehaviour {
	
	//Coefficient delay against the base speed
	public float MoveDelayRate = 0.5f;
	
	void Start () {
		
	}
	
	void Update () {
		
		transform.Translate(Vector3.left * PlayNomal.moveSpeed * Time.deltaTime * MoveDelayRate);
	}
	

}
