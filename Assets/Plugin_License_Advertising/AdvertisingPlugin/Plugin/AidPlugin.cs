/*
 * Static bridge from Unity to an Android Java class. Each method gets the current activity from
 * UnityPlayer and passes it to a static Java method. InitAid also passes AidId, while the dialog
 * methods pass only the activity. AidCheck keeps a persistent play counter and calls demandDialog
 * on every third call. These calls go through Unity's Android Java bridge, so they only work in an
 * Android player.
 */
using UnityEngine;

public class AidPlugin  {

	//AID
	public static string AidId = "YOUR_AID_APP_ID";
	
	/// <summary>
	/// Inits the aid.
	/// </summary>
	public static void InitAid()
	{
		AndroidJavaClass clazz = new AndroidJavaClass ("com.garvolio.aidplugin.AidPlugin");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		clazz.CallStatic("createAid", context, AidId);
	}
	
	/// <summary>
	/// Shows the aid.
	/// </summary>
	public static void showAid() {
		AndroidJavaClass clazz = new AndroidJavaClass ("com.garvolio.aidplugin.AidPlugin");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		clazz.CallStatic("showExitDialog", context);
	}
	
	public static void AidCheck() {
		// A missing key reads as 0. Counts of 1, 2 and 3 follow, so the dialog opens on the third
		// call and again on the sixth, ninth and so on.
		int count = PlayerPrefs.GetInt("playCount", 0);
		count = count + 1;
		
		if(count % 3 == 0) {
   			demandDialog();	
		}
		
		// The incremented count is stored whether or not the dialog was shown.
		PlayerPrefs.SetInt("playCount", count);
    }
	
	public static void demandDialog(){
		AndroidJavaClass clazz = new AndroidJavaClass ("com.garvolio.aidplugin.AidPlugin");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

		clazz.CallStatic("showDemandDialog", context);
	}
}
