/*
 * Plays the game through xUnit, one fresh scene per test. The constructor sets PLAYERPREFS_FILE to
 * a new temporary path, sends console output to a buffer, and builds the scene at 1136x640;
 * Dispose restores the console and deletes the file. Tests drive the game with Scene.Run commands
 * (press, tap, wait, back) and with SendMessage calls to the "Play" object. They then check the
 * result by walking the object tree, reading sprite names and reading printed lines through
 * said(). Parallel runs are turned off because the Engine lists and Console.Out are process-wide
 * and every test shares them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the scene and the commands of the start.
/// </summary>
public class GameTests : IDisposable {
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;
	/// <summary>
	/// xUnit creates a new instance of the class for each test, so every test gets its own file
	/// name.
	/// </summary>
	private readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

	public GameTests() {
		// Set before Scene.Build, so anything the build reads through this variable uses this
		// test's file.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Console.SetOut(output);
		Scene.Build(1136, 640);
	}

	public void Dispose() {
		Console.SetOut(console);
		// File.Delete does not throw when the file was never written, so tests that store nothing
		// still clean up.
		File.Delete(prefs);
	}

	private static GameObject find(string name) {
		// Depth-first search from each scene root, with assets left out by Roots. Unlike
		// GameObject.Find it ignores activeInHierarchy, so tests can also find and check inactive
		// panels.
		return Engine.Roots().Select(r => find(r.transform, name)).FirstOrDefault(o => o != null);
	}

	private static GameObject find(Transform t, string name) {
		if(t.gameObject.name == name) {
			return t.gameObject;
		}
		// Pre-order: a node is matched before its children, and children are searched in index
		// order, so the first match wins.
		return Enumerable.Range(0, t.childCount).Select(i => find(t.GetChild(i), name)).FirstOrDefault(o => o != null);
	}

	private static string sprite(string name) {
		// Throws NullReferenceException if nothing has that name or the object has no UISprite.
		return find(name).GetComponent<UISprite>().spriteName;
	}

	// the number a NumbersSprite shows, read from its digits' sprites
	private static string number(string name) {
		Transform t = find(name).transform;
		// Each child is one digit, with the most significant digit last, so the children are read
		// in reverse order. Substring(4) drops the first four characters of each sprite name. For
		// example, children whose names end in 3, 2 and 1 read as "123".
		return string.Concat(Enumerable.Range(0, t.childCount).Reverse().Select(i => t.GetChild(i).GetComponent<UISprite>().spriteName.Substring(4)));
	}

	private static void run(params string[] commands) {
		foreach(string command in commands) {
			Scene.Run(command);
		}
	}

	private static void tap(GameObject obj) {
		// The tap command takes screen coordinates, so the object's position is converted first
		// and the tap then lands on it.
		Vector3 point = Scene.ScreenPoint(obj);
		run("tap " + point.x + " " + point.y);
	}

	private string said() {
		// Returns everything printed since the last call and empties the buffer. Tests call it
		// once just to throw away earlier output before the step they check.
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	private static Generater generater {
		// Looked up again on every access, so after Scene.Build it refers to the new scene's
		// component.
		get { return find("Play").GetComponent<Generater>(); }
	}

	private static PlayNomal game {
		get { return find("Play").GetComponent<PlayNomal>(); }
	}

	// no enemy or henchman comes of itself: the test sends those it needs
	private static void startWithoutEnemies() {
		// Intervals of 1000 seconds go far past every wait in these tests; they must be set before
		// "press start".
		game.EnemyIntervalSpeed1 = 1000f;
		game.IntervalHenchman = 1000f;
		run("press start");
	}

	private static void enemy(int index) {
		find("Play").SendMessage("EnemyGenerate", index);
	}

	// a score item at the height of the running player
	private static void scoreItem() {
		ItemScore item = generater.itemScore.GetComponent<ItemScore>();
		// All three spawn heights are set to the bottom one, so whichever height is picked, the
		// item meets the player.
		item.itemPosiTop = item.itemPosiCenter = item.itemPosiBottom;
		find("Play").SendMessage("ItemScoreGenerate");
	}

	// runs into a score item (5 points), then into an enemy alone: the game ends
	private static void scoreAndDie() {
		startWithoutEnemies();
		scoreItem();
		run("wait 2");
		enemy(0);
		run("wait 3");
	}

	[Fact]
	public void TitleShowsTheStoredHighScoreWithMusicAndAdIcons() {
		DataManager.GetInstance().SetHiscore(120);
		said();
		// The high score is stored before the rebuild, so the title reads 120 while the scene is
		// built.
		Scene.Build(1136, 640);
		Assert.Equal("120", number("Hiscore"));
		string text = said();
		Assert.Contains("[sound] bgm_title", text);
		Assert.Contains("IconController.enableAdIcon(currentActivity, 1, True)", text);
		Assert.Equal("title", sprite("TitleBack"));
	}

	[Fact]
	public void Iphone4ScreensGetTheirOwnTitleCutInStillAndResultBackground() {
		Scene.Build(960, 640);
		Assert.Equal("title_4s", sprite("TitleBack"));
		Assert.Equal("cutin_still_iphon4", sprite("CutInStill"));
		Assert.Equal("kekka2_backimg_iphone4", sprite("ResultBack"));
		Assert.Equal(960f, find("CutInStill").transform.localScale.x);
	}

	[Fact]
	public void HowToOpensPageOneFlipsBetweenPagesAndCloses() {
		run("press help");
		// 568 is half of the 1136-pixel width, so this checks that the panel is centred on screen.
		Assert.Equal(568f, Scene.ScreenPoint(find("HowToPanel1")).x);
		Assert.True(find("Panel1Back").activeInHierarchy);
		run("press next");
		Assert.Equal(568f, Scene.ScreenPoint(find("HowToPanel2")).x);
		Assert.False(find("Panel1Back").activeInHierarchy);
		run("press next");
		Assert.Equal(568f, Scene.ScreenPoint(find("HowToPanel1")).x);
		run("press close");
		Assert.NotEqual(568f, Scene.ScreenPoint(find("HowToPanel1")).x);
		Assert.NotEqual(568f, Scene.ScreenPoint(find("HowToPanel2")).x);
		Assert.Null(GameObject.Find("next"));
	}

	[Fact]
	public void StartShowsPlayWithScoreZeroStageOneAndTheBossCutIn() {
		said();
		run("press start");
		Assert.True(find("Play").activeInHierarchy);
		Assert.False(find("Top").activeInHierarchy);
		Assert.Equal("0", number("ScoreArea"));
		Assert.Equal("1st", sprite("BossCutin"));
		Assert.True(find("BossCutin").activeInHierarchy);
		Assert.Contains("[sound] bgm_play", said());
		// The cut-in is expected to hide itself within 1.1 seconds.
		run("wait 1.1");
		Assert.False(find("BossCutin").activeInHierarchy);
	}

	[Fact]
	public void ATapJumpsASecondSpinsAThirdDoesNothingAndFollowersJumpAfter() {
		startWithoutEnemies();
		find("Play").SendMessage("HenchmanGenerate");
		// 2.5 seconds gives the henchman time to catch up and reach FOLLOWING before the player
		// jumps.
		run("wait 2.5");
		Assert.Equal(Henchman.HENCHMAN_STATUS.FOLLOWING, find("Henchman1").GetComponent<Henchman>().status);
		float ground = find("Player").transform.position.y;
		said();
		run("tap");
		Assert.Equal("jump", sprite("Player"));
		Assert.Contains("[sound] se_jump", said());
		run("wait 0.05");
		Assert.True(ground < find("Player").transform.position.y);
		// After 0.05 seconds the follower is still running, and by 0.15 seconds it jumps:
		// followers jump after a delay.
		Assert.StartsWith("henchrun", sprite("Henchman1"));
		run("wait 0.1");
		Assert.Equal("hench_jump", sprite("Henchman1"));
		run("tap");
		Assert.Equal("spin", sprite("Player"));
		Assert.Contains("[sound] se_jump2", said());
		run("tap");
		// A third tap in the air plays no sound, which shows it was ignored.
		Assert.DoesNotContain("[sound]", said());
		run("wait 1.5");
		Assert.Equal(ground, find("Player").transform.position.y, 3);
		Assert.StartsWith("run", sprite("Player"));
	}

	[Fact]
	public void BackgroundsScrollAndRecycleAndSpawnsAreRemovedAtTheEndLine() {
		startWithoutEnemies();
		GameObject firstStage = find("Mover").transform.GetChild(0).gameObject;
		GameObject secondStage = find("Mover").transform.GetChild(1).gameObject;
		// With ThresholdOpen at 0 this enemy passes without hitting the player;
		// AnOpenManholeHitsThePlayer uses 100, and the player is hit.
		generater.Enemy2.GetComponent<EnemyHidden>().ThresholdOpen = 0f;
		enemy(1);
		run("wait 0.5");
		Assert.Equal(1, find("Enemies").transform.childCount);
		Assert.True(Scene.ScreenPoint(find("Enemies").transform.GetChild(0).gameObject).x < 1268f);
		run("wait 2.6");
		Assert.Equal(0, find("Enemies").transform.childCount);
		Assert.Equal(1, find("BottomBasePanel").transform.childCount);
		run("wait 1.5");
		Assert.True(secondStage.transform.localPosition.x < firstStage.transform.localPosition.x);
		enemy(0);
		enemy(2);
		run("wait 0.5");
		Transform enemies = find("Enemies").transform;
		// After the same 0.5 seconds, enemy 2 is expected to have moved 1.5 times as far from
		// x=700 as enemy 0. For example, if enemy 0 is at 600 (100 travelled), enemy 2 should be
		// near 550. Precision 0 compares whole units.
		Assert.Equal((700f - enemies.GetChild(0).localPosition.x) * 1.5f, 700f - enemies.GetChild(1).localPosition.x, 0);
	}

	[Fact]
	public void AnOpenManholeHitsThePlayer() {
		startWithoutEnemies();
		generater.Enemy2.GetComponent<EnemyHidden>().ThresholdOpen = 100f;
		enemy(1);
		run("wait 1.3");
		Assert.Equal("enemy_manholl2", find("Enemies").transform.GetChild(0).GetComponent<UISprite>().spriteName);
		run("wait 1");
		Assert.True(GameMaster.IsGameOver());
	}

	[Fact]
	public void RunningIntoAScoreItemAddsTheStagesRateAndPopsThePoint() {
		game.IntervalItem = 1000f;
		startWithoutEnemies();
		scoreItem();
		said();
		run("wait 1.6");
		Assert.Equal("5", number("ScoreArea"));
		Assert.Contains("[sound] se_score", said());
		Assert.Equal("5", sprite("PointEffect"));
		Assert.True(find("PointEffect").activeInHierarchy);
		Assert.Equal(0, find("Items").transform.childCount);
		// three points clear stage 1 and one each the next three: stage 5 keeps stage 4's rate
		game.ClearPointsStage2 = game.ClearPointsStage3 = game.ClearPointsStage4 = 1;
		game.EnemyIntervalSpeed2 = game.EnemyIntervalSpeed3 = game.EnemyIntervalSpeed4 = 1000f;
		// Six stage points: three clear stage 1 and one each clears stages 2 to 4, ending in stage
		// 5. Each 3.5-second wait matches how long the cut-in takes to close in the stage-item
		// test.
		for(int point = 1; point <= 6; point++) {
			find("Play").SendMessage("ApplyStagePoint");
			run("wait 3.5");
		}
		int score = int.Parse(number("ScoreArea"));
		scoreItem();
		run("wait 1.6");
		// In stage 5 a score item is worth 50 points, against 5 in stage 1.
		Assert.Equal(score + 50, int.Parse(number("ScoreArea")));
	}

	[Fact]
	public void TappedStageItemsFillTheMeterAndAFullMeterStartsTheNextStage() {
		startWithoutEnemies();
		float ground = find("Player").transform.position.y;
		for(int i = 1; i <= 3; i++) {
			find("Play").SendMessage("ItemStageGenerate");
			run("wait 0.1");
			GameObject item = find("BottomBasePanel").transform.GetChild(0).gameObject;
			tap(item);
			// The tap lands on the item, not on the play area, so the player stays on the ground.
			Assert.Equal(ground, find("Player").transform.position.y, 3);
			if(i < 3) {
				// Each tapped item fills a third of the meter: 0.333, then 0.667, and the third
				// tap starts the next stage.
				Assert.Equal(i / 3f, find("MeterProgressBar").GetComponent<UISlider>().sliderValue, 3);
				run("wait 0.6");
				Assert.Equal(0, find("BottomBasePanel").transform.childCount);
			}
		}
		Assert.True(find("CutInPanel").activeInHierarchy);
		run("wait 3.5");
		Assert.False(find("CutInPanel").activeInHierarchy);
		Assert.Equal("100", number("ScoreArea"));
		Assert.Equal("2nd", sprite("BossCutin"));
		Assert.Equal("boss_bravo1", sprite("Boss"));
		Assert.Equal("stage2_1", sprite("BackA"));
		Assert.Equal(0f, find("MeterProgressBar").GetComponent<UISlider>().sliderValue);
		// Moving to stage 2 is expected to give 100 points and to set the move speed to 2.4.
		Assert.Equal(2.4f, PlayNomal.moveSpeed, 3);
		run("wait 1.1");
		Assert.Equal("bonus100", sprite("BonusScore"));
		Assert.True(find("BonusScore").activeInHierarchy);
	}

	[Fact]
	public void AnUntappedStageItemVanishesAfterItsTimeLimit() {
		startWithoutEnemies();
		find("Play").SendMessage("ItemStageGenerate");
		run("wait 0.9");
		Assert.Equal(1, find("BottomBasePanel").transform.childCount);
		run("wait 0.2");
		// A stage item lasts between 0.9 and 1.1 seconds.
		Assert.Equal(0, find("BottomBasePanel").transform.childCount);
	}

	[Fact]
	public void AnEnemyHitCostsTheLastHenchmanOrEndsTheGameWhenAlone() {
		startWithoutEnemies();
		find("Play").SendMessage("HenchmanGenerate");
		run("wait 2.5");
		find("Play").SendMessage("HenchmanGenerate");
		run("wait 2.5");
		enemy(0);
		bool blinked = false;
		// Polls for up to 120 frames of about 1/60 second (about 2 seconds) for a frame where the
		// player's sprite is disabled, so a short blink is not missed between waits.
		for(int i = 0; i < 120 && !blinked; i++) {
			run("wait 0.0167");
			blinked = !find("Player").GetComponent<UISprite>().enabled;
		}
		Assert.True(blinked);
		// The newest henchman, Henchman2, is lost first; Henchman1 keeps following.
		Assert.Equal(Henchman.HENCHMAN_STATUS.DEAD, find("Henchman2").GetComponent<Henchman>().status);
		Assert.Equal(Henchman.HENCHMAN_STATUS.FOLLOWING, find("Henchman1").GetComponent<Henchman>().status);
		run("wait 1.2");
		Assert.Equal(Henchman.HENCHMAN_STATUS.DEFAULT, find("Henchman2").GetComponent<Henchman>().status);
		// A lost henchman returns to DEFAULT and is placed back at screen x 1268, ready to be
		// reused.
		Assert.Equal(1268f, Scene.ScreenPoint(find("Henchman2")).x);
		Assert.True(GameMaster.IsPlay());
		enemy(0);
		run("wait 2");
		Assert.Equal(Henchman.HENCHMAN_STATUS.DEFAULT, find("Henchman1").GetComponent<Henchman>().status);
		enemy(0);
		run("wait 2");
		Assert.True(GameMaster.IsGameOver());
		run("wait 1");
		// Only the z parts of the quaternions are compared (to 3 decimals): the player ends turned
		// 270 degrees about z.
		Assert.Equal(Quaternion.Euler(new Vector3(0f, 0f, 270f)).z, find("Player").transform.rotation.z, 3);
		Assert.True(find("Result").activeInHierarchy);
	}

	[Fact]
	public void PauseFreezesThePlayAndResumeGoesOn() {
		startWithoutEnemies();
		run("press pause");
		Assert.True(find("PausePanel").activeInHierarchy);
		float x = find("Mover").transform.localPosition.x;
		// Taps and time while paused must not move the stage or make the player jump.
		run("tap 200 400", "wait 1");
		Assert.Equal(x, find("Mover").transform.localPosition.x);
		Assert.StartsWith("run", sprite("Player"));
		run("press resume", "wait 0.5");
		Assert.False(find("PausePanel").activeInHierarchy);
		Assert.True(find("Mover").transform.localPosition.x < x);
	}

	[Fact]
	public void ResultShowsScoreHighScoreRecordAndRankAndSendsTheScore() {
		scoreAndDie();
		Assert.True(find("Result").activeInHierarchy);
		Assert.Equal("5", number("ResultScore"));
		Assert.Equal("5", number("ResultHiscore"));
		Assert.True(find("NewRecord").activeInHierarchy);
		// A score of 5 gets the lowest rank shown here, rank_7.
		Assert.Equal("rank_7", sprite("Shogo"));
		Assert.Equal(5, DataManager.GetInstance().GetHiscore());
		Assert.Contains("ScoreBoardAppPlugin.sendScore(currentActivity, YOUR_SCOREBOARD_GAME_MODE, 5)", said());
	}

	[Fact]
	public void TheRankTitleFollowsTheScoreThresholds() {
		GameObject result = find("Result");
		// Activated first, because SendMessage does nothing to an inactive object.
		result.SetActiveRecursively(true);
		// The edges are inclusive at the top: 500 still gives rank_7 and 501 gives rank_6, and
		// likewise 10000 gives rank_2 and 10001 gives rank_1.
		foreach((int score, string rank) in new[] { (500, "rank_7"), (501, "rank_6"), (10000, "rank_2"), (10001, "rank_1") }) {
			Score.score = score;
			result.SendMessage("ShowResult");
			Assert.Equal(rank, sprite("Shogo"));
		}
		Score.score = 3;
		result.SendMessage("ShowResult");
		// 3 is below the 10001 recorded by the loop above, so there is no new record and the
		// stored high score stays.
		Assert.False(find("NewRecord").activeSelf);
		Assert.Equal("10001", number("ResultHiscore"));
	}

	[Fact]
	public void NumbersSpriteGrowsAndShrinksItsDigits() {
		NumbersSprite numbers = find("Hiscore").GetComponent<NumbersSprite>();
		numbers.setNumber(1234);
		Assert.Equal("1234", number("Hiscore"));
		// The fourth digit (child 3) sits left of the number's own position, so digits are added
		// towards the left.
		Assert.True(Scene.ScreenPoint(find("Hiscore").transform.GetChild(3).gameObject).x < Scene.ScreenPoint(find("Hiscore")).x);
		numbers.setNumber(7);
		// Destroy only takes effect at the end of a frame, so the digit count is checked after one
		// frame has passed.
		run("wait 0.02");
		Assert.Equal("7", number("Hiscore"));
	}

	[Fact]
	public void RetryStartsANewGameAndTopReturnsToTheTitle() {
		scoreAndDie();
		said();
		run("press retry");
		Assert.True(find("Play").activeInHierarchy);
		Assert.False(find("Result").activeInHierarchy);
		Assert.Equal("0", number("ScoreArea"));
		Assert.Contains("[sound] bgm_play", said());
		// Frame scales every step by Time.timeScale, so after retry it must be 1 again or the new
		// game would run at the wrong speed.
		Assert.Equal(1f, Time.timeScale);
		run("wait 0.1");
		Assert.Equal(0f, find("Player").transform.rotation.z);
		enemy(0);
		run("wait 3", "press top");
		Assert.True(find("Top").activeInHierarchy);
		Assert.Equal("5", number("Hiscore"));
	}

	[Fact]
	public void EveryThirdGameOverAsksForAReview() {
		for(int game = 1; game <= 3; game++) {
			said();
			if(game == 1) {
				startWithoutEnemies();
			} else {
				run("press retry");
			}
			enemy(0);
			run("wait 3");
			Assert.True(find("Result").activeInHierarchy);
			// The review dialog appears on the third game over only, not on the first two.
			Assert.Equal(game == 3, said().Contains("AidPlugin.showDemandDialog(currentActivity)"));
		}
	}

	[Fact]
	public void RankingAndRecommendedButtonsReachTheirPlugins() {
		run("press ranking", "press recommended");
		string text = said();
		Assert.Contains("[android] com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin.showScoreBoard(currentActivity, YOUR_SCOREBOARD_GAME_MODE)", text);
		Assert.Contains("[android] jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show(currentActivity)", text);
	}

	[Fact]
	public void TheBackKeyOpensTheExitDialogOnTheTitleAndTheResultOnly() {
		said();
		run("back");
		Assert.Contains("AidPlugin.showExitDialog(currentActivity)", said());
		startWithoutEnemies();
		run("back");
		string text = said();
		Assert.DoesNotContain("showExitDialog", text);
		Assert.Contains("disable back key", text);
		enemy(0);
		run("wait 3", "back");
		Assert.Contains("AidPlugin.showExitDialog(currentActivity)", said());
	}

	[Fact]
	public void TheBannerShowsOnStartAndItsCallsReachTheAdPlugin() {
		// Clears the private static instance field by reflection, so the rebuild below creates a
		// new banner and shows it again.
		typeof(Adfurikun).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		said();
		Scene.Build(1136, 640);
		Assert.Contains("[android] jp.tjkapp.adfurikunplugin.AdfurikunController.showTopCenter(YOUR_ANDROID_APP_ID, 0, 0, True)", said());
		Adfurikun.instance.nextAd();
		Adfurikun.instance.hide();
		Adfurikun.instance.show();
		// Each printed line is cut after its last '.', which leaves only the name of the method
		// called.
		Assert.Equal(new[] { "nextAd()", "hideAdfurikun()", "showAdfurikun()" },
			said().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(l.LastIndexOf('.') + 1)));
	}

	/// <summary>
	/// A private nested behaviour can still receive FinishTimer, because Engine.Call also looks up
	/// non-public methods.
	/// </summary>
	private class Requester : MonoBehaviour {
		public int finished;

		void FinishTimer(int tag) {
			finished = tag;
		}
	}

	[Fact]
	public void TheTimerTellsItsRequesterWhenTheTimeRunsOut() {
		GameObject obj = find("UI Root");
		Requester requester = obj.AddComponent<Requester>();
		Timer timer = obj.AddComponent<Timer>();
		// Tag 7 with 0.5 seconds: nothing arrives by 0.45 seconds, and by 0.55 seconds the
		// requester holds 7.
		timer.StartTimer(obj, 7, 0.5f);
		run("wait 0.45");
		Assert.Equal(0, requester.finished);
		run("wait 0.1");
		Assert.Equal(7, requester.finished);
	}

	[Fact]
	public void TheHighScoreSurvivesARestart() {
		scoreAndDie();
		// The rebuild reads the high score back from this test's prefs file, so the title shows 5.
		Scene.Build(1136, 640);
		Assert.Equal("5", number("Hiscore"));
	}
}
