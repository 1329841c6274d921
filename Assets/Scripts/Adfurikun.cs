/*
 * Shows, hides and rotates a banner ad by calling static methods of a native Android plugin class
 * through one lazily created AndroidJavaClass. Awake keeps the first component as a singleton that
 * survives scene loads, and Start then shows the banner at the top or bottom from the serialized
 * settings. Every public call returns at once in the editor.
 */
using UnityEngine;

public class Adfurikun : MonoBehaviour {
	public enum AndroidTransition{
		NOTHING,
		RANDOM,
		SLIDE_FROM_RIGHT,
		SLIDE_FROM_LEFT,
		SLIDE_FROM_TOP,
		SLIDE_FROM_BOTTOM,
		FADEIN_FADEOUT
	}
	public enum Position{
		TOP,
		BOTTOM
	}
	public enum TestMode{
		TEST,
		PRODUCT
	}
	[SerializeField] string iPhoneAppID;
	[SerializeField] string androidAppID = "YOUR_ANDROID_APP_ID";
	[SerializeField] Position position;
	[SerializeField] TestMode testMode;
	[SerializeField] AndroidTransition transition;
	[SerializeField] int offsetX;
	[SerializeField] int offsetY;

	private const string PLUGIN_CLASSNAME = "jp.tjkapp.adfurikunplugin.AdfurikunController";
	/// <summary>
	/// Set by the first Awake and not cleared by any code here.
	/// </summary>
	private static Adfurikun mInstance;
	private static AndroidJavaClass bannerPlugin = null;

	public static Adfurikun instance{
		get{return mInstance;}
	}
	public void Awake () {
		print ("Awake");
		if (mInstance == null) {
			mInstance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// Later copies, such as one in a reloaded scene, are destroyed so only one banner
			// controller remains.
			Destroy (this.gameObject);
		}
	}
	public void OnDestroy () {
		if (Application.isEditor) return;

	}

	// Use this for initialization
	public void Start () {
		switch (position) {
		case Position.BOTTOM:
			// Only offsetY is passed as the offset; offsetX is not used.
			showBottom (offsetY, transition);
			break;
		case Position.TOP:
			showTop (offsetY, transition);
			break;
		}
	}

	// 表示位置を下にする
	public void showBottom(int offset = 0, AndroidTransition trasitionType = AndroidTransition.NOTHING){
		if (Application.isEditor) return;
		if (Application.platform == RuntimePlatform.Android) {
			initBannerPlugin();
			// The transition is sent as its enum index, so FADEIN_FADEOUT becomes 6, and the last
			// argument is true only in TEST mode.
			bannerPlugin.CallStatic("showBottomCenter", androidAppID, offset, (int)trasitionType, testMode == TestMode.TEST);
		}
	}
	// 表示位置を上にする
	public void showTop(int offset = 0, AndroidTransition trasitionType = AndroidTransition.NOTHING){
		if (Application.isEditor) return;
		initBannerPlugin();
		bannerPlugin.CallStatic("showTopCenter", androidAppID, offset, (int)trasitionType, testMode == TestMode.TEST);
	}
	// 他の広告を表示する
	public void nextAd(){
		if (Application.isEditor) return;
		initBannerPlugin();
		bannerPlugin.CallStatic("nextAd");
	}
	/** 
	 * 下記2メソッドは広告の表示／非表示を切り替えるメソッド
	 */
	public void hide(){
		if (Application.isEditor) return;
		initBannerPlugin();
		bannerPlugin.CallStatic("hideAdfurikun");
	}
	
	public void show(){
		if (Application.isEditor) return;
		initBannerPlugin();
		bannerPlugin.CallStatic("showAdfurikun");
	}
	
	/// <summary>
	/// The Java class handle is shared by all calls and is created once, on the first call.
	/// </summary>
	private static void initBannerPlugin(){
		if (bannerPlugin == null) {
			Debug.Log("initBannerPlugin");
			bannerPlugin = new AndroidJavaClass(PLUGIN_CLASSNAME);
		}
	}
}
