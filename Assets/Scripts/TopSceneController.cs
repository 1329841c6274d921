using UnityEngine;

/// <summary>
/// Top scene controller.
/// </summary>
public class TopSceneController : MonoBehaviour {
	
	
	public static int screenStatus = 0;
	
	public GameObject hiscoreLabel;
	
	/// <summary>
	/// The howto panel1.
	/// </summary>
	public GameObject howtoPanel1;
	
	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Shows the top.
	/// </summary>
	public void ShowTop() {
		int hiscore = DataManager.GetInstance().GetHiscore();
		
		Debug.Log("hiscore:" + hiscore);
		
		// The label must have a setNumber receiver, or SendMessage logs an error.
		hiscoreLabel.SendMessage("setNumber", hiscore);
		
		// Releases unreferenced assets every time the top screen is shown.
		Resources.UnloadUnusedAssets();

		
	}
	


}
