using UnityEngine;

/// <summary>
/// Scene controller.
/// </summary>
public class SceneController : MonoBehaviour {
	
	public enum SCENE_STATUS {
		TOP,
		PLAY,
		RESULT
	}
	
	public SCENE_STATUS status;
	
	/// <summary>
	/// The how to layer.
	/// </summary>
	public GameObject HowToLayer;
	
	/// <summary>
	/// The play.
	/// </summary>
	public GameObject Play;
	
	/// <summary>
	/// The result.
	/// </summary>
	public GameObject Result;
	
	/// <summary>
	/// The top.
	/// </summary>
	public GameObject Top;
	
	/// <summary>
	/// The howto panel1.
	/// </summary>
	public GameObject howtoPanel1;
	
	/// <summary>
	/// The bgm play.
	/// </summary>
	public AudioClip bgmPlay;

	/// <summary>
	/// The bgm title.
	/// </summary>
	public AudioClip bgmTitle;
	
	
	private AudioSource audioSource;
	
	
	public void Awake() {
		
		audioSource = gameObject.GetComponent<AudioSource>();

		AidPlugin.InitAid();
		
		// The ad icon is placed at half the screen height: a 960-pixel screen gives 480. Every
		// setIconViewEnabled call uses the same icon id, 1.
		int half_screen = Screen.height / 2;
		ImobileIconController.createAdIcon(1, 6, 400, half_screen, 0, 0, 0, 0, false);
		ImobileIconController.setIconViewEnabled(1, true);
		
		
	}
	
	// Use this for initialization
	public void Start () {	
		startTop();
	}
	
	public void Update() {
		if(Application.platform == RuntimePlatform.Android) {
			// On Android, Home or Escape shows the AidPlugin screen on the top and result scenes.
			// During play, the key is ignored.
			if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)) {
				switch(status) {
				case SCENE_STATUS.TOP:
					AidPlugin.showAid();		
					break;
				case SCENE_STATUS.RESULT:
					AidPlugin.showAid();			
					break;
				default:
					Debug.Log("disable back key");
					break;
				}
				
			}
		}
	}
	
	/// <summary>
	/// On recommended.
	/// </summary>
	public void OnRecommended() {
		Debug.Log("SceneController OnRecommended");
		
		RecommendedAppsPlugin.show();
	}
	
	/// <summary>
	/// On ranking.
	/// </summary>
	public void OnRanking(){
		Debug.Log("SceneController OnRanking");
		RankingPlugin.show();
	}	
	
	/// <summary>
	/// On help.
	/// </summary>
	public void OnHelp(){
		ImobileIconController.setIconViewEnabled(1, false);
		HowToLayer.SendMessage("ShowHowTo");
	}
	
	/// <summary>
	/// Raises the game start event.
	/// </summary>
	public void OnGameStart(){
		
		ImobileIconController.setIconViewEnabled(1, false);
		
		
		status = SCENE_STATUS.PLAY;
		
		
		audioSource.clip = bgmPlay;
		audioSource.Play();
		
		Result.SetActiveRecursively(false);
		Top.SetActiveRecursively(false);
		HowToLayer.SetActiveRecursively(false);
		
		// Play is activated before GameStart is broadcast, so PlayNomal's Awake has already found
		// the score and meter UI.
		Play.SetActiveRecursively(true);
		Play.BroadcastMessage("GameStart");

	}
	
	/// <summary>
	/// On top button.
	/// </summary>
	public void OnTop() {
		ImobileIconController.setIconViewEnabled(1, true);
		startTop();
	}
	
	/// <summary>
	/// Raises the game over event.
	/// </summary>
	public void OnGameOver(){
		ImobileIconController.setIconViewEnabled(1, true);
		
		// Time stays frozen on the result screen until PlayNomal.startGame sets timeScale back to
		// 1.
		Time.timeScale = 0;
		
		audioSource.clip = bgmTitle;
		audioSource.Play();
		
		// Broadcast while Play is still active, so its scripts receive GameOver before it is
		// switched off.
		BroadcastMessage("GameOver");
		
		Play.SetActiveRecursively(false);
		HowToLayer.SetActiveRecursively(true);
		// Result is activated first, so its Awake has fetched the number sprites before ShowResult
		// fills them.
		Result.SetActiveRecursively(true);
		
		Result.SendMessage("ShowResult");
		HowToLayer.SendMessage("InitHowTo");
		
		AidPlugin.AidCheck();
		
		status = SCENE_STATUS.RESULT;
		
	}
	
	private void startTop() {
		status = SCENE_STATUS.TOP;
		
		Play.SetActiveRecursively(false);
		Result.SetActiveRecursively(false);
		Top.SetActiveRecursively(true);
		HowToLayer.SetActiveRecursively(true);
		
		audioSource.clip = bgmTitle;
		audioSource.Play();
		
		// InitHowTo is sent after HowToLayer is activated so the layer is live when it resets.
		HowToLayer.SendMessage("InitHowTo");
		
		Top.BroadcastMessage("ShowTop");

	}
	
	
	
}
