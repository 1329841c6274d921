using UnityEngine;

/// <summary>
/// End line.
/// </summary>
public class EndLine : MonoBehaviour {
	
	public GameObject generater;
	
	public void OnTriggerEnter(Collider collider) {
		if(collider.transform.gameObject.tag.StartsWith("Enemy") || collider.transform.gameObject.tag.StartsWith("Item")) {
			Destroy(collider.gameObject);
		} else if (collider.transform.gameObject.tag.StartsWith("Henchman")) {
			collider.transform.gameObject.SendMessage("HenchmanScreenOut");
		}
	}
	
	void OnTriggerExit (Collider collider) {
  		if(collider.transform.gameObject.tag.Equals("BackStage")) {
			
			generater.SendMessage("ReuseBackStage", collider.transform.parent.gameObject.transform.parent.gameObject);
		}
	}
	
	/// <summary>
	/// On collision enter.
	/// </summary>
	/// <param name="collision">Collision.</param>
	public void OnCollisionEnter(Collision collision){
		if(collision.transform.gameObject.tag.StartsWith("Enemy") || collision.transform.gameObject.tag.StartsWith("Item")  || collision.transform.gameObject.tag.StartsWith("Henchman")) {
			Destroy(collision.gameObject);
		}
	}
}
