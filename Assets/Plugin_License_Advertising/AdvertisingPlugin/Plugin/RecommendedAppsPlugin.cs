/*
 * Shows a list of recommended apps by calling a static show method of an Android Java controller
 * with the current activity.
 */
using UnityEngine;

public static class RecommendedAppsPlugin
{
	public static void show()
	{

        AndroidJavaClass clazz = new AndroidJavaClass ("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		clazz.CallStatic("show", context);
	}
	
}
