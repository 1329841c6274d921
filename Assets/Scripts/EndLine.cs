/*
 * Off-screen boundary. Enemies and items that reach it are destroyed, henchmen are told to reset,
 * and background pieces leaving it are handed to the generater object for reuse.
 */
using UnityEngine;

/// <summary>
/// End line.
/// </summary>
public class EndLine : MonoBehaviour {
	
	public GameObject generater;
	
	public void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag.StartsWith("Enemy") || collider.gameObject.tag.StartsWith("Item")) {
			Destroy(collider.gameObject);
		} else if (collider.gameObject.tag.StartsWith("Henchman")) {
			// Henchmen are not destroyed by the trigger; they reset themselves so they can
			// reappear.
			collider.gameObject.SendMessage("HenchmanScreenOut");
		}
	}
	
	void OnTriggerExit (Collider collider) {
  		if(collider.gameObject.tag.Equals("BackStage")) {
			
			// The collider sits two levels below the background piece's root, so parent.parent is
			// the object passed to ReuseBackStage.
			generater.SendMessage("ReuseBackStage", collider.transform.parent.parent.gameObject);
		}
	}
	
	/// <summary>
	/// On collision enter.
	/// </summary>
	/// <param name="collision">Collision.</param>
	public void OnCollisionEnter(Collision collision){
		// On a physical collision, henchmen are destroyed as well, unlike in the trigger path.
		if(collision.gameObject.tag.StartsWith("Enemy") || collision.gameObject.tag.StartsWith("Item")  || collision.gameObject.tag.StartsWith("Henchman")) {
			Destroy(collision.gameObject);
		}
	}
}
