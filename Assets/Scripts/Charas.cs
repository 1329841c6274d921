/*
 * Relays player events to the henchmen placed as children of this object, using Unity messages.
 * Jump, damage and post-damage messages go to every child. A tumble goes to a single following
 * henchman.
 */
using UnityEngine;

/// <summary>
/// 登場キャラと連動するものたち
/// </summary>
public class Charas : MonoBehaviour {

	/// <summary>
	/// ステージ
	/// </summary>
	public GameObject stage;

	void Start () {
	
	}
	
	public void BroadcastJump(int jumpCount){
		// BroadcastMessage requires a receiver by default, so it is skipped when there are no
		// henchmen.
		if (transform.childCount > 0) {
			gameObject.BroadcastMessage("HenchmanJump", jumpCount);
		}
	}
	
	public void BroadcastDamege(){
		if (transform.childCount > 0) {
			gameObject.BroadcastMessage("HenchmanDamege");
		}
	}
	
	public void BroadcastTumble(){
		if (transform.childCount > 0) {
			int childCount = transform.childCount;
			GameObject child;
			Henchman henchman;
			Transform childTransform;
			// Scans from the last child back to the first, so the highest-indexed FOLLOWING
			// henchman tumbles. The break makes each hit remove one follower.
			for(int i = childCount; 0 < i; i--) {
    			childTransform = transform.GetChild(i - 1);
    			child = childTransform.gameObject;
    			henchman = child.GetComponent<Henchman>();
    			if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING){
					childTransform.SendMessage("HenchmanTumble");
					break;
				}
			}
		}
	}
	
	public void BroadcastDamegeAfter(){
		if (transform.childCount > 0) {
			gameObject.BroadcastMessage("HenchmanDamegeAfter");
		}
	}
	
}
