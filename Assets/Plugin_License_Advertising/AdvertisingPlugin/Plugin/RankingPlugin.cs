/*
 * Opens a scoreboard screen and submits scores through a static Android Java class. Each call
 * passes the current activity and the fixed game mode string.
 */
using UnityEngine;

public static class RankingPlugin
{
    const string androidGameMode = "YOUR_SCOREBOARD_GAME_MODE";

    public static void show()
    {
  		AndroidJavaClass clazz = new AndroidJavaClass ("com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		clazz.CallStatic("showScoreBoard", context, androidGameMode);
    }

    public static void sendScore(float score)
    {
		AndroidJavaClass clazz = new AndroidJavaClass ("com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		// The Java method receives the score as text, so 1500f is passed as "1500".
		clazz.CallStatic("sendScore", context, androidGameMode,  score.ToString());
	
    }

}
