/*
 * Runs a round. startGame resets score, speed and stage. startNewStage then loads the stage's
 * clear target, point rate, speed factor and enemy interval, and starts four spawner coroutines.
 * Each ApplyStagePoint advances the progress bar; reaching the target opens the cut-in and stops
 * the spawners. OnCutInEffectComplete then starts the next stage, adds the bonus and tells
 * listeners the new stage number.
 */
using UnityEngine;
using System.Collections;

public class PlayNomal : MonoBehaviour {

	public GameObject CutInPanel;
	public GameObject PausePanel;
	public GameObject gen;

	public Mover moverScript;
	public GameObject ResultObject;
	public GameObject root;
	public GameObject PointEffect;
	public GameObject BossCutin;
	public GameObject BonusScore;
	
	/// <summary>
	/// Shared scroll speed that enemies and score items read each frame. It compounds across
	/// stages: InitMoveSpeed 2 with factors 1 and then 1.5 gives 2 in stage 1 and 3 in stage 2.
	/// </summary>
	public static float moveSpeed = 0f;
	public float InitMoveSpeed = 2f;

	public float IntervalItem = 10f;
	public float IntervalStageItem = 3f;
	public float IntervalHenchman = 8f;
	public float IntervalEnemy = 10f;
	public float IntervalDay = 10f;

	public int ClearPointsStage1;
	public int ClearPointsStage2;
	public int ClearPointsStage3;
	public int ClearPointsStage4;

	public int PointRateStage1 = 5;
	public int PointRateStage2 = 10;
	public int PointRateStage3 = 25;
	public int PointRateStage4 = 50;


	public float StageSpeed1;
	public float StageSpeed2;
	public float StageSpeed3;
	public float StageSpeed4;
	
	public float EnemyIntervalSpeed1;
	public float EnemyIntervalSpeed2;
	public float EnemyIntervalSpeed3;
	public float EnemyIntervalSpeed4;

	public int StageBounsPoint1 = 100;
	public int StageBounsPoint2 = 250;
	public int StageBounsPoint3 = 500;
	public int StageBounsPoint4 = 1000;

	public int BounsPoint = 100;

	public float ThresholdScoreItem = 0.8f;

	private GameObject timerPref;
	private UISprite BonusSprite;

	private UISlider stagePointProgress;
	private NumbersSprite scoreNumberLabel;

	private int stagePoint;
	private int score;
	
	//現在いるステージ数
	private int currentStage;
	//現在が目標とする基準点数
	private int currentStageCrearPoints;
	//+する
	private int currentPointRate;

	private const int BACK_STAGE_TIMER = 1;
	private const int ENEMY_TIMER = 2;
	private const int SPEED_TIMER = 3;
	private const int HENCHMAN_TIMER = 4;
	private const int ITEM_TIMER = 5;
	private const int STAGE_ITEM_TIMER = 6;

	public void Awake(){
		scoreNumberLabel = GameObject.Find ("ScoreArea").GetComponent<NumbersSprite> ();
		stagePointProgress = GameObject.Find ("MeterProgressBar").GetComponent<UISlider> ();
		BonusSprite = BonusScore.GetComponent<UISprite> ();
	}

	// Use this for initialization
	public void Start () {
	}
	
	public void GameStart(){
		startGame ();
	}

	public void ApplyStagePoint(){
		stagePoint += 1;
		// A target of 0 never triggers the cut-in. The cut-in receives the number of the stage
		// just cleared, because currentStage advances only after the effect ends.
		if (0 < currentStageCrearPoints && currentStageCrearPoints <= stagePoint) {
			CutInPanel.SetActiveRecursively(true);
			BroadcastMessage("OnStartCutIn");
			CutInPanel.SendMessage("OnStageUp",currentStage);
			this.stopGameLogic();
		}

		float rate = (float)stagePoint/currentStageCrearPoints;
		stagePointProgress.sliderValue = rate;
	}

	public void AddScore(){
		score += currentPointRate;
		scoreNumberLabel.setNumber (score);
	}

	public void AddBonus(){
		score += BounsPoint;
		scoreNumberLabel.setNumber (score);
	}

	public void GetPointEffectStart(){
		PointEffect.active = true;
		PointEffect.SendMessage("PlayEffect",currentStage);
		
	}

	public void OnCutInEffectComplete(){
		startNewStage ();
		
		// The bonus is added after startNewStage has set BounsPoint from the previous stage's
		// value, so clearing stage 1 adds StageBounsPoint1.
		AddBonus ();
		BroadcastMessage ("OnStageUp",currentStage);
		StartCoroutine("BonusScoreShow");
	}
	
	public void OnPause(){
		GameMaster.GamePause ();
		// A time scale of zero freezes the deltaTime-driven movement and the spawners'
		// WaitForSeconds until OnRestart sets it back to 1.
		Time.timeScale = 0;
		PausePanel.SetActiveRecursively(true);
	}
	
	public void OnRestart(){
		PausePanel.SetActiveRecursively(false);
		Time.timeScale = 1;
		GameMaster.GameStart ();
	}

	//ゲームオーバーになった
	public void OnTumbleFinish(){
		Score.score = score;
		Score.stage = stagePoint;
		RankingPlugin.sendScore(score);
		// Zero speed halts every scroller. Only the enemy spawner is stopped here.
		moveSpeed = 0f;
		gameOver ();
		root.SendMessage("OnGameOver");
	}

	IEnumerator AddHenchman() {
		while(true){
			yield return new WaitForSeconds(IntervalHenchman);
			if (GameMaster.IsPlay()){
				gen.SendMessage("HenchmanGenerate");
			}
		}
	}
	
	IEnumerator AddStageItem() {
		while(true){
			yield return new WaitForSeconds(IntervalStageItem);
			if (GameMaster.IsPlay()){
				gen.SendMessage("ItemStageGenerate");
			}
		}
	}
	
	IEnumerator AddScoreItem() {
		while(true){
			yield return new WaitForSeconds(IntervalItem);
			if (GameMaster.IsPlay()){
				generateItem();
			}
		}
	}

	IEnumerator AddEnemy() {
		while(true){
			// The interval is recomputed on every loop, so a stage change applies from the next
			// wait. IntervalEnemy 6 at moveSpeed 3 waits 2 s, and zero speed falls back to the raw
			// interval to avoid dividing by zero.
			float interval = IntervalEnemy;
			if(0f < moveSpeed){
				interval = IntervalEnemy / moveSpeed ;
			}
			yield return new WaitForSeconds(interval);
			if (GameMaster.IsPlay()){
				int ran = Random.Range(0,3);
				gen.SendMessage("EnemyGenerate",ran);
			}
		}
	}

	IEnumerator BossCutinStart(){
		this.BossCutin.SetActiveRecursively(true);
		yield return new WaitForSeconds( 1f);
		this.BossCutin.SetActiveRecursively(false);
	}

	IEnumerator BonusScoreShow(){
		yield return new WaitForSeconds( 1f);
		this.BonusScore.active = true;
		// A BounsPoint of 250 shows the sprite named bonus250.
		this.BonusSprite.spriteName = "bonus" + this.BounsPoint;
		yield return new WaitForSeconds( 1f);
		this.BonusScore.active = false;
	}
	


	private void startGameLogic (){
		// The coroutines are started by name so that stopGameLogic can stop them by the same
		// names. StopCoroutine with a string only affects coroutines started this way.
		StartCoroutine ("AddHenchman");
		StartCoroutine ("AddStageItem");
		StartCoroutine ("AddScoreItem");
		StartCoroutine ("AddEnemy");
	}

	private void stopGameLogic(){
		StopCoroutine("AddHenchman");
		StopCoroutine("AddStageItem");
		StopCoroutine("AddScoreItem");
		StopCoroutine("AddEnemy");
	}

	private void startGame(){
		CutInPanel.SetActiveRecursively(false);
		PausePanel.SetActiveRecursively(false);
		PointEffect.active = false;
		BonusScore.active = false;
		this.stagePoint = 0;
		score = 0;
		// Set before startNewStage, which multiplies it by StageSpeed1. currentStage 0 is advanced
		// to 1 there.
		moveSpeed = InitMoveSpeed;
		this.currentStage = 0;
		
		Score.Init ();
		GameMaster.GameStart();

		scoreNumberLabel.setNumber (score);
		startNewStage ();
		
		Time.timeScale = 1;
	}

	private void startNewStage(){
		currentStage++;
		this.currentStageCrearPoints = 0;
		this.currentPointRate = 1;
		switch (currentStage) {
		case 1:
			currentStageCrearPoints = ClearPointsStage1;
			currentPointRate = PointRateStage1;
			moveSpeed *= StageSpeed1;
			IntervalEnemy = EnemyIntervalSpeed1;
			break;
		case 2:
			currentStageCrearPoints = ClearPointsStage2;
			currentPointRate = PointRateStage2;
			moveSpeed *= StageSpeed2;
			IntervalEnemy = EnemyIntervalSpeed2;
			this.BounsPoint = StageBounsPoint1;
			break;
		case 3:
			currentStageCrearPoints = ClearPointsStage3;
			currentPointRate = PointRateStage3;
			moveSpeed *= StageSpeed3;
			IntervalEnemy = EnemyIntervalSpeed3;
			this.BounsPoint = StageBounsPoint2;
			break;
		case 4:
			currentStageCrearPoints = ClearPointsStage4;
			currentPointRate = PointRateStage4;
			moveSpeed *= StageSpeed4;
			IntervalEnemy = EnemyIntervalSpeed4;
			this.BounsPoint = StageBounsPoint3;
			break;
		// Beyond stage 4, the stage-4 target and rate repeat and the speed and enemy interval stay
		// as they were. The bonus becomes StageBounsPoint4.
		default:
			currentStageCrearPoints = ClearPointsStage4;
			currentPointRate = PointRateStage4;
			this.BounsPoint = StageBounsPoint4;
			break;
		}
		stagePoint = 0;
		//初期化
		stagePointProgress.sliderValue = 0f;
		
		// The boss cut-in plays for 1 s, and only on stages 1 to 4.
		if(currentStage <= 4){
			this.StartCoroutine("BossCutinStart");
		}

		this.startGameLogic();
	}
	
	private void gameOver(){
		StopCoroutine("AddEnemy");
	}
	
	private void generateItem(){
		float ran = Random.value;
		// With ThresholdScoreItem 0.8, about 80% of the AddScoreItem ticks spawn an item.
		if (ran < ThresholdScoreItem) {
			gen.SendMessage("ItemScoreGenerate");
		}
	}
}
