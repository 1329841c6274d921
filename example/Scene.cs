// The start's engine part: builds the scene that Unity would load, from the game's own classes, wired as the
// scene's inspector would wire them, then runs frames and the typed commands. What the game does, the scripts do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds one fixed scene of game objects through the small helpers at the end, then drives it by
/// commands. Build must run before Run, because Run, ScreenPoint and the helpers use the atlas and
/// Screen size that Build sets.
/// </summary>
public static class Scene {
	/// <summary>
	/// Each Engine.Frame call advances one sixtieth of a second, and the wait command turns seconds
	/// into frames by multiplying by 60, so the two must agree.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	/// <summary>
	/// The press command accepts only these names, and it checks them before anything else, so an
	/// object like Player is refused even when it is on the screen; button() gives each button
	/// object the same name.
	/// </summary>
	private static readonly string[] buttons = { "start", "help", "ranking", "recommended", "next", "close", "pause", "resume", "retry", "top" };
	// the placeholder sprites the scripts look up by name: name, width, height
	private static readonly string[] sprites = { "run1 80 80", "run2 80 80", "jump 80 90", "spin 80 80", "henchrun1 60 60", "henchrun2 60 60",
		"hench_jump 60 70", "hench_spin 60 60", "enemy_manholl2 100 60", "cutin_still_iphon4 960 640", "boss_alpha1 150 150",
		"boss_bravo1 150 150", "boss_charlie1 150 150", "boss_delta1 150 150" };
	/// <summary>
	/// Build sets this before its first make call that names a sprite, because make hands it to
	/// every UISprite it adds.
	/// </summary>
	private static UIAtlas atlas;

	/// <summary>
	/// Builds the scene on a screen of width x height pixels, loads it and runs its first frame.
	/// </summary>
	public static void Build(int width, int height) {
		Engine.Reset();
		// ScreenPoint, the tap command's default centre and Camera.ScreenPointToRay all read these
		// values, so they must match the root scale set below.
		Screen.width = width;
		Screen.height = height;
		atlas = asset(new GameObject("Atlas")).AddComponent<UIAtlas>();
		foreach(string[] s in sprites.Select(s => s.Split(' '))) {
			// A line such as "jump 80 90" splits into name jump and an 80 x 90 outer rect;
			// UISpriteAnimation sets an object's scale to its frame's rect.
			atlas.spriteList.Add(new UIAtlas.Sprite { name = s[0], outer = new Rect(0f, 0f, float.Parse(s[1]), float.Parse(s[2])) });
		}

		GameObject root = make("UI Root", null, 0f, 0f, 0f, 1f, 1f);
		// One world unit is half the screen height, so children of the root are placed in pixels.
		// With height 640 the scale is 1/320: the start button at local (0, -120) sits at world y
		// -0.375, which ScreenPoint turns into screen y 200.
		root.transform.localScale = new Vector3(2f / height, 2f / height, 2f / height);
		SceneController scene = root.AddComponent<SceneController>();
		root.AddComponent<AudioSource>();
		scene.bgmPlay = clip("bgm_play");
		scene.bgmTitle = clip("bgm_title");
		Camera camera = make("Camera", root, 0f, 0f, 0f, 1f, 1f).AddComponent<Camera>();
		// UICamera looks up the Camera on its own object in each Update, so both components go on
		// this one object.
		camera.gameObject.AddComponent<UICamera>();

		GameObject top = make("Top", root, 0f, 0f, 0f, 1f, 1f);
		scene.Top = top;
		make("TitleBack", top, 0f, 0f, 50f, 1136f, 640f, "title").AddComponent<BackgroundSprite>();
		top.AddComponent<TopSceneController>().hiscoreLabel = numbers("Hiscore", top, 200f, 0f);
		// Each button's message goes to root, where the SceneController sits. On the default 1136
		// x 640 screen, "tap 568 200" hits the start button, because its collider is 160 pixels
		// wide and is centred there; "press start" reaches the same button without a ray.
		button("start", top, 0f, -120f, root, "OnGameStart");
		button("help", top, -300f, -230f, root, "OnHelp");
		button("ranking", top, 0f, -230f, root, "OnRanking");
		button("recommended", top, 300f, -230f, root, "OnRecommended");

		// This layer is at z -20, so its buttons, which end up near z -29, are nearer the camera
		// than Top's buttons at -10. Raycast picks the smallest min.z, so while the layer is
		// active it takes the tap.
		GameObject howToLayer = make("HowTo", root, 0f, 0f, -20f, 1f, 1f);
		scene.HowToLayer = howToLayer;
		HowTo howTo = howToLayer.AddComponent<HowTo>();
		// An x of 1136 starts each panel one layout width to the right, just off a 1136-wide
		// screen.
		howTo.howtoPanel1 = make("HowToPanel1", howToLayer, 1136f, 0f, 0f, 1136f, 640f, "howto1");
		howTo.howtoPanel2 = make("HowToPanel2", howToLayer, 1136f, 0f, 0f, 1136f, 640f, "howto2");
		howTo.Panel1Back = panel("Panel1Back", howToLayer, 1f, "howto_back");
		howTo.Panel2Back = panel("Panel2Back", howToLayer, 1f, "howto_back");
		// Each panel back gets its own next and close buttons, so two objects share each of these
		// names. Their messages go to the HowTo component on howToLayer.
		foreach(GameObject back in new[] { howTo.Panel1Back, howTo.Panel2Back }) {
			button("next", back, 300f, -250f, howToLayer, "OnSwitchHowTo");
			button("close", back, 450f, 250f, howToLayer, "OnCloseHowTo");
		}

		GameObject play = make("Play", root, 0f, 0f, 0f, 1f, 1f);
		scene.Play = play;
		PlayNomal game = play.AddComponent<PlayNomal>();
		play.AddComponent<AudioSource>();
		Generater generater = play.AddComponent<Generater>();
		game.gen = play;
		game.root = root;
		game.ClearPointsStage1 = 3;
		game.ClearPointsStage2 = 5;
		game.ClearPointsStage3 = 8;
		game.ClearPointsStage4 = 10;
		game.StageSpeed1 = 1f;
		game.StageSpeed2 = game.StageSpeed3 = game.StageSpeed4 = 1.2f;
		game.EnemyIntervalSpeed1 = game.EnemyIntervalSpeed2 = 6f;
		game.EnemyIntervalSpeed3 = 5f;
		game.EnemyIntervalSpeed4 = 4f;
		numbers("ScoreArea", play, 500f, 280f);
		make("MeterProgressBar", play, -250f, 280f, 0f, 300f, 20f, "meter").AddComponent<UISlider>();
		// This is kept in a local because the ItemStage template below is wired to it.
		GameObject stagePointIcon = make("StagePointIcon", play, -480f, 280f, 0f, 50f, 50f, "stage_icon");
		// The pause message goes to the play object itself, where PlayNomal sits.
		button("pause", play, 480f, 200f, play, "OnPause");

		GameObject mover = make("Mover", play, 0f, 0f, 0f, 1f, 1f);
		game.moverScript = mover.AddComponent<Mover>();
		generater.mover = mover.transform;
		// Each layer gets a live stage under its mover, plus an identical template built without a
		// parent and flagged by asset. The sky sits at z 200, behind the stage at z 100.
		generater.currentLastStage = stage("Stage", mover, "Backs", 100f, "stage");
		generater.stagePref = asset(stage("Stage", null, "Backs", 100f, "stage"));
		GameObject mover2 = make("Mover2", play, 0f, 0f, 0f, 1f, 1f);
		mover2.AddComponent<Mover2>();
		generater.mover2 = mover2.transform;
		generater.currentLastStageSky = stage("Sky", mover2, "Back_skys", 200f, "sky");
		generater.stageSkyPref = asset(stage("Sky", null, "Back_skys", 200f, "sky"));

		GameObject ground = make("Ground", play, 0f, -260f, 0f, 1600f, 120f);
		// make leaves the depth at 1, and this widens it to 100. overlap compares z ranges, so a
		// ground only 1 deep around z 0 would miss the henchmen at z 10 to 30 and they would fall
		// through. The ground's top is at y -260 + 60 = -200, where the player's bottom (-160 -
		// 40) and each henchman's bottom (-170 - 30) start.
		ground.transform.localScale = new Vector3(1600f, 120f, 100f);
		ground.AddComponent<Collider>();

		GameObject playerObject = make("Player", play, -250f, -160f, 0f, 80f, 80f, "run1");
		// The animation prefix "run" matches only run1 and run2 in the sprite list, so the player
		// cycles between those two frames.
		Player player = character<Player>(playerObject, "run", "jump", "spin");
		GameObject henchmans = make("Henchmans", play, 0f, 0f, 0f, 1f, 1f);
		henchmans.AddComponent<Charas>().stage = generater.currentLastStage;
		player.Henchmans = generater.Henchmans = generater.charas = henchmans;
		player.playRootObject = play;
		player.cameraObj = camera;
		player.damegeSE = clip("se_damage");
		player.scoreSE = clip("se_score");
		player.jumpSE = clip("se_jump");
		player.Jump2SE = clip("se_jump2");
		player.GameOverSE = clip("se_gameover");
		for(int i = 1; i <= 3; i++) {
			// The three henchmen start at x 700, right of the screen edge at 568. Their running x
			// values are -335, -420 and -505, and they stand at z 10, 20 and 30.
			GameObject henchmanObject = make("Henchman" + i, henchmans, 700f, -170f, 10f * i, 60f, 60f, "henchrun1");
			henchmanObject.tag = "Henchman";
			Henchman henchman = character<Henchman>(henchmanObject, "henchrun", "hench_jump", "hench_spin");
			henchman.PlayerObj = playerObject;
			henchman.henchmanOrderNo = i;
			henchman.RunningPositionX = -250f - 85f * i;
			henchman.RunningPositionZ = 10f * i;
		}

		generater.Enemies = make("Enemies", play, 0f, 0f, 0f, 1f, 1f);
		generater.ItemsObj = make("Items", play, 0f, 0f, 0f, 1f, 1f);
		generater.BottomBasePanel = make("BottomBasePanel", play, 0f, -290f, -60f, 1f, 1f);
		GameObject endLine = make("EndLine", play, -750f, 0f, 0f, 200f, 2000f);
		// The end line is 200 wide at x -750, so it spans -850 to -650, left of the visible edge
		// at -568. Its 2000 depth reaches every z layer in the scene. Moving things touch this
		// trigger after they leave the screen.
		endLine.transform.localScale = new Vector3(200f, 2000f, 2000f);
		endLine.AddComponent<EndLine>().generater = play;
		trigger(endLine);

		GameObject cutInPanel = make("CutInPanel", play, 0f, 0f, -15f, 1f, 1f);
		game.CutInPanel = cutInPanel;
		CutInEffect cutIn = cutInPanel.AddComponent<CutInEffect>();
		cutIn.StartSE = clip("se_cutin");
		cutIn.StillSE = clip("se_still");
		// The slide-in sprite starts one layout width to the right, off screen.
		cutIn.SlideInSprite = make("SlideIn", cutInPanel, 1136f, 0f, 0f, 1136f, 300f, "cutin_slide");
		cutIn.CutInStill = make("CutInStill", cutInPanel, 0f, 0f, 0f, 1136f, 640f, "cutin_still");
		cutIn.CutInStill.AddComponent<CutInStill>();
		cutIn.CutInBonus = make("CutInBonus", cutInPanel, 0f, -200f, -1f, 300f, 80f, "bonus100");
		cutIn.rootObject = cutIn.playRootObject = play;
		// The pause panel is at z -25, so its resume button ends up near -35, in front of the
		// pause button at -10. Resume sends OnRestart to play.
		game.PausePanel = panel("PausePanel", play, -25f, "pause");
		button("resume", game.PausePanel, 0f, 0f, play, "OnRestart");
		game.PointEffect = make("PointEffect", play, 0f, 0f, -1f, 57f, 42f, "5");
		game.PointEffect.AddComponent<PointEffect>().player = playerObject;
		game.BossCutin = make("BossCutin", play, 0f, 100f, -12f, 400f, 200f, "1st");
		game.BossCutin.AddComponent<CutinBoss>();
		game.BonusScore = make("BonusScore", play, 0f, 0f, -12f, 300f, 80f, "bonus100");
		GameObject boss = make("Boss", play, 400f, 120f, 60f, 150f, 150f, "boss_alpha1");
		boss.AddComponent<Boss>();
		// Only boss_alpha1 matches this prefix, so the animation shows a single frame.
		boss.AddComponent<UISpriteAnimation>().namePrefix = "boss_alpha";

		GameObject resultObject = make("Result", root, 0f, 0f, -20f, 1f, 1f);
		scene.Result = game.ResultObject = resultObject;
		ResultSceneController result = resultObject.AddComponent<ResultSceneController>();
		result.BackgroundSpriteObject = make("ResultBack", resultObject, 0f, 0f, 10f, 1136f, 640f, "kekka2_backimg");
		result.ScoreSprites = numbers("ResultScore", resultObject, 200f, 100f);
		result.HiscoreSprites = numbers("ResultHiscore", resultObject, 200f, 0f);
		result.NewRecordMarkSprite = make("NewRecord", resultObject, 350f, 0f, 0f, 100f, 40f, "new_record");
		result.ShogoSprite = make("Shogo", resultObject, 0f, -120f, 0f, 400f, 80f, "rank_7");
		result.RootObject = root;
		// Both result buttons send their messages to the result object itself.
		button("retry", resultObject, -200f, -250f, resultObject, "OnRetry");
		button("top", resultObject, 200f, -250f, resultObject, "OnTop");

		// This object has no parent, so it is a root of its own and "show" lists it separately.
		new GameObject("Adfurikun").AddComponent<Adfurikun>();

		generater.Enemy1 = enemy<Enemy>("Enemy1", -165f, 60f, 70f, "enemy1");
		// The hidden enemy is 6 high at y -205, so it spans about -208 to -202, just under the
		// ground top at -200.
		generater.Enemy2 = enemy<EnemyHidden>("Enemy2", -205f, 100f, 6f, "enemy_manholl1");
		generater.Enemy3 = enemy<EnemyRunning>("Enemy3", -165f, 60f, 70f, "enemy3");
		generater.itemScore = asset(make("ItemScore", null, 700f, -160f, 0f, 40f, 40f, "item_score"));
		generater.itemScore.tag = "ItemScore";
		ItemScore itemScore = generater.itemScore.AddComponent<ItemScore>();
		itemScore.itemPosiTop = 60f;
		itemScore.itemPosiCenter = -60f;
		itemScore.itemPosiBottom = -160f;
		trigger(generater.itemScore);
		generater.itemStage = asset(make("ItemStage", null, 0f, 0f, 0f, 60f, 60f, "item_stage"));
		generater.itemStage.tag = "ItemStage";
		ItemStage itemStage = generater.itemStage.AddComponent<ItemStage>();
		itemStage.StagePointIcon = stagePointIcon;
		itemStage.gameController = play;
		itemStage.clickSE = clip("se_click");
		trigger(generater.itemStage);

		Engine.Load();
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Runs one typed command; what the game prints meanwhile goes to standard output.
	/// </summary>
	public static void Run(string line) {
		// Empty entries are dropped, so extra spaces are harmless. A blank line gives the empty
		// command, which does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length == 0 ? string.Empty : words[0];
		// press needs exactly one name; any other word count falls through to the unknown-command
		// message.
		if(command == "press" && words.Length == 2) {
			GameObject pressed = GameObject.Find(words[1]);
			if(!buttons.Contains(words[1])) {
				Console.WriteLine("unknown button: " + words[1]);
			} else if(pressed == null) {
				Console.WriteLine("not on the screen: " + words[1]);
			} else {
				// OnClick is sent straight to the button without a ray, so it works even when
				// another collider covers the button. One frame then runs so the game handles the
				// result.
				pressed.SendMessage("OnClick");
				Engine.Frame(FrameTime);
			}
		} else if(command == "tap") {
			// Any word count other than three taps the screen centre, for example (568, 320) on
			// 1136 x 640. Coordinates are parsed in the invariant culture, so "12.5" works in any
			// locale.
			Input.mousePosition = words.Length == 3 ? new Vector3(number(words[1]), number(words[2]), 0f) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
			// The button is down for exactly one frame, so GetMouseButtonDown is true once and
			// UICamera sends a single OnClick.
			Input.mouseButtonDown = true;
			Engine.Frame(FrameTime);
			Input.mouseButtonDown = false;
		} else if(command == "back") {
			Input.keyHeld = KeyCode.Escape;
			Engine.Frame(FrameTime);
			Input.keyHeld = KeyCode.None;
		} else if(command == "wait" && words.Length == 2) {
			// Seconds are rounded to whole frames: "wait 0.5" runs 30 frames, while 0.001 or any
			// negative value runs none. Bad numbers throw, and Program's loop prints the error.
			for(int frames = (int)Math.Round(number(words[1]) * 60f); 0 < frames; frames--) {
				Engine.Frame(FrameTime);
			}
		} else if(command == "show") {
			// With a name, each root contributes at most its first active match in depth-first
			// order, and an unknown name prints nothing. Without a name, every root's whole tree
			// is printed.
			foreach(GameObject obj in words.Length == 2 ? Engine.Roots().Select(r => find(r.transform, words[1])).Where(o => o != null) : Engine.Roots()) {
				show(obj.transform, string.Empty);
			}
		} else if(command != string.Empty) {
			// This also catches press or wait with the wrong number of words.
			Console.WriteLine("unknown command: " + line + " (press NAME, tap [X Y], back, wait SECONDS, show [NAME])");
		}
	}

	/// <summary>
	/// Where an object stands on the screen, in pixels from the bottom left.
	/// </summary>
	public static Vector3 ScreenPoint(GameObject obj) {
		Vector3 position = obj.transform.position;
		// This is the inverse of Camera.ScreenPointToRay and ignores z. On 1136 x 640, world (0.5,
		// -0.375) maps to (568 + 160, 320 - 120) = (728, 200).
		return new Vector3(position.x * Screen.height / 2f + Screen.width / 2f, position.y * Screen.height / 2f + Screen.height / 2f, 0f);
	}

	private static void show(Transform obj, string indent) {
		// An inactive object is skipped together with its whole subtree.
		if(!obj.gameObject.activeInHierarchy) {
			return;
		}
		Vector3 point = ScreenPoint(obj.gameObject);
		UISprite sprite = obj.GetComponent<UISprite>();
		UISlider slider = obj.GetComponent<UISlider>();
		// Each printed line holds the name and the rounded screen point, then the sprite name if
		// an enabled sprite is present and the slider value if a slider is present; children are
		// indented two spaces deeper.
		Console.WriteLine(indent + obj.gameObject.name + " (" + Math.Round(point.x) + ", " + Math.Round(point.y) + ")"
			+ (sprite != null && sprite.enabled ? " " + sprite.spriteName : string.Empty) + (slider != null ? " " + slider.sliderValue : string.Empty));
		for(int i = 0; i < obj.childCount; i++) {
			show(obj.GetChild(i), indent + "  ");
		}
	}

	/// <summary>
	/// Searches depth-first, a parent before its children and children in order, and returns the
	/// first active match, or null if there is none.
	/// </summary>
	private static GameObject find(Transform obj, string name) {
		if(obj.gameObject.name == name && obj.gameObject.activeInHierarchy) {
			return obj.gameObject;
		}
		for(int i = 0; i < obj.childCount; i++) {
			GameObject found = find(obj.GetChild(i), name);
			if(found != null) {
				return found;
			}
		}
		return null;
	}

	private static float number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static GameObject make(string name, GameObject parent, float x, float y, float z, float width, float height, string spriteName = null) {
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent == null ? null : parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		// A sprite's pixel size is its scale, so the helpers build containers at 1 x 1. A child of
		// a 160 x 60 object would be scaled 160 by 60 times.
		obj.transform.localScale = new Vector3(width, height, 1f);
		// Without a sprite name, no UISprite is added.
		if(spriteName != null) {
			UISprite sprite = obj.AddComponent<UISprite>();
			sprite.atlas = atlas;
			sprite.spriteName = spriteName;
		}
		return obj;
	}

	private static GameObject asset(GameObject obj) {
		obj.asset = true;
		return obj;
	}

	private static AudioClip clip(string name) {
		// Clips carry only a name, which AudioSource prints when it plays one.
		return new AudioClip { name = name };
	}

	private static void trigger(GameObject obj) {
		// A trigger collider makes Physics report OnTrigger messages instead of collisions. Step
		// never lands a falling body on a trigger.
		obj.AddComponent<Collider>().isTrigger = true;
	}

	private static void button(string name, GameObject parent, float x, float y, GameObject target, string functionName) {
		// The name is both the object name the press command looks for and the sprite name. The z
		// of -10 puts the button in front of the sprites at 0, so a tap ray reaches it first.
		GameObject obj = make(name, parent, x, y, -10f, 160f, 60f, name);
		obj.tag = "UI";
		trigger(obj);
		UIButtonMessage message = obj.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
	}

	private static GameObject panel(string name, GameObject parent, float z, string spriteName) {
		GameObject obj = make(name, parent, 0f, 0f, z, 1f, 1f);
		// The full-screen back sits one unit behind the returned container, so buttons added to
		// the container later end up in front of it.
		make("Back", obj, 0f, 0f, 1f, 1136f, 640f, spriteName);
		return obj;
	}

	private static GameObject numbers(string name, GameObject parent, float x, float y) {
		GameObject obj = make(name, parent, x, y, 0f, 1f, 1f);
		NumbersSprite numbersSprite = obj.AddComponent<NumbersSprite>();
		numbersSprite.spriteNamePrefix = "num_";
		numbersSprite.padding = 4f;
		// The container starts with one 30 x 40 "digit" sprite showing num_0.
		make("digit", obj, 0f, 0f, 0f, 30f, 40f, "num_0");
		return obj;
	}

	private static T character<T>(GameObject obj, string runPrefix, string jumpFrame, string spinFrame) where T : Character, new() {
		T character = obj.AddComponent<T>();
		character.jumpSpriteFrameName = jumpFrame;
		character.rotateSpriteFrameName = spinFrame;
		obj.AddComponent<UISpriteAnimation>().namePrefix = runPrefix;
		// The rigidbody together with a solid collider makes Physics.Step pull the character down
		// and rest it on non-trigger colliders such as Ground.
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<Collider>();
		return character;
	}

	private static GameObject stage(string name, GameObject parent, string tag, float z, string prefix) {
		GameObject obj = make(name, parent, 0f, 0f, z, 1f, 1f);
		obj.tag = tag;
		BackStage backStage = obj.AddComponent<BackStage>();
		// For prefix "stage" the level prefixes are stage1_ to stage4_, and the two backs start as
		// stage1_1 and stage1_2.
		backStage.SpriteNamePrefixLv1 = prefix + "1_";
		backStage.SpriteNamePrefixLv2 = prefix + "2_";
		backStage.SpriteNamePrefixLv3 = prefix + "3_";
		backStage.SpriteNamePrefixLv4 = prefix + "4_";
		GameObject back1 = make("Back1", obj, 0f, 0f, 0f, 1f, 1f);
		backStage.BackA = make("BackA", back1, 0f, 0f, 0f, 1136f, 640f, prefix + "1_1");
		// BackB sits one layout width right of BackA. Only BackB is tagged and made a trigger.
		backStage.BackB = make("BackB", back1, 1136f, 0f, 0f, 1136f, 640f, prefix + "1_2");
		backStage.BackB.tag = "BackStage";
		trigger(backStage.BackB);
		return obj;
	}

	private static GameObject enemy<T>(string name, float y, float width, float height, string spriteName) where T : Enemy, new() {
		// Each enemy template has no parent and starts at x 700, right of the screen.
		GameObject obj = asset(make(name, null, 700f, y, 0f, width, height, spriteName));
		obj.tag = "Enemy";
		obj.AddComponent<T>();
		trigger(obj);
		return obj;
	}
}
