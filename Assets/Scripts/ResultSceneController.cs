/*
 * Fills the result screen. It shows this round's score and the stored high score, marks a new
 * record, picks a rank sprite from score thresholds and then resets the shared Score.
 * SceneController sends ShowResult on game over, and the retry and top buttons hand control back
 * to RootObject by message.
 */
using UnityEngine;

/// <summary>
/// Result scene controller.
/// </summary>
public class ResultSceneController : MonoBehaviour {
	
	public GameObject BackgroundSpriteObject;
	public GameObject ScoreSprites;

	public GameObject HiscoreSprites;

	public GameObject NewRecordMarkSprite;

	public GameObject ShogoSprite;
	
	/// <summary>
	/// The howto panel1.
	/// </summary>
	public GameObject howtoPanel1;
	
	/// <summary>
	/// RootObject
	/// </summary>
	public GameObject RootObject;
	
	
	private NumbersSprite scoreNumberSprite;
	private NumbersSprite hiscoreNumberSprite;
	
	//Quantity from the beginning of the rank
	public int Rank1PointStart = 10000;
	/// <summary>
	/// The thresholds must stay in descending order, because setShogo takes the first one the score
	/// exceeds.
	/// </summary>
	public int Rank2PointStart = 7500;
	public int Rank3PointStart = 5000;
	public int Rank4PointStart = 2000;
	public int Rank5PointStart = 1000;
	public int Rank6PointStart = 500;
	
	public string iphone4BackSpriteName = "kekka2_backimg_iphone4";
	
	/// <summary>
	/// Swaps in the iPhone 4 background and caches the two number displays that populateFields
	/// writes to.
	/// </summary>
	public void Awake() {
		Debug.Log("ResultSceneController Awake");
		
		if(ScUtil.isIphone4()) {
			setBackgroundIphone4();
		}
		
		scoreNumberSprite = ScoreSprites.GetComponent<NumbersSprite>();
		hiscoreNumberSprite = HiscoreSprites.GetComponent<NumbersSprite>();
	}
	
	// Use this for initialization
	public void Start () {
		Debug.Log("ResultSceneController Start");
	}
	
	public void GameOver(){
		Debug.Log("ResultSceneController GameOver");
	}
	
	public void ShowResult(){
		Debug.Log("ResultSceneController ShowResult");
		populateFields();
	}
	
	public void OnTop(){
		Debug.Log("on top");
		RootObject.SendMessage("OnTop");
	}
	
	public void OnRetry(){
		// Hides the result screen before the root starts a new game.
		gameObject.SetActiveRecursively(false);
		RootObject.SendMessage("OnGameStart");
	}

	/// <summary>
	/// Sets the background iphone4.
	/// </summary>
	private void setBackgroundIphone4(){
		UISprite back = BackgroundSpriteObject.GetComponent<UISprite>();
		back.spriteName = iphone4BackSpriteName;
	}
	
	/// <summary>
	/// Sets the shogo.
	/// </summary>
	private void setShogo() {
		string spriteName = "rank_7";
		
		// Checks run from the highest threshold down and compare strictly, so a score equal to a
		// threshold drops one rank: 10000 gives rank_2, 10001 gives rank_1, and 500 or less gives
		// rank_7.
		if(Rank1PointStart < Score.score) {
			spriteName = "rank_1";
		} else if(Rank2PointStart < Score.score) {
			spriteName = "rank_2";
		} else if(Rank3PointStart < Score.score) {
			spriteName = "rank_3";
		} else if(Rank4PointStart < Score.score) {
			spriteName = "rank_4";
		} else if(Rank5PointStart < Score.score) {
			spriteName = "rank_5";
		} else if(Rank6PointStart < Score.score) {
			spriteName = "rank_6";
		}
		
		ShogoSprite.GetComponent<UISprite>().spriteName = spriteName;
	}
	
	/// <summary>
	/// Populates the fields.
	/// </summary>
	private void populateFields() {
		// The score is copied before Score.Init clears it at the end, and setShogo also runs
		// before that reset because it reads Score.score directly.
		int cScore = Score.score;
		
		scoreNumberSprite.setNumber(Score.score);
		
		
		int hiscore = DataManager.GetInstance().GetHiscore();
		
		// Only a strictly higher score replaces the record. With 3000 stored, a score of 3200 is
		// saved and shown with the mark, while a score of 3000 shows no mark.
		if(hiscore < cScore) {
			hiscore = cScore;
			DataManager.GetInstance().SetHiscore(cScore);
			NewRecordMarkSprite.active = true;
		} else {
			NewRecordMarkSprite.active = false;
		}
		
		hiscoreNumberSprite.setNumber(hiscore);
		setShogo();
		// Clears both stage and score, so a second ShowResult without a new round would display 0.
		Score.Init();

	}
	
	
}
