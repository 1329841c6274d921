using UnityEngine;

/// <summary>
/// To moving leader 
/// </summary>
public class Mover : MonoBehaviour {
	
	
	void Start () {
		
	}
	
	void Update () {
		transform.Translate(Vector3.left * PlayNomal.moveSpeed * Time.deltaTime);
		
	}
	

}
