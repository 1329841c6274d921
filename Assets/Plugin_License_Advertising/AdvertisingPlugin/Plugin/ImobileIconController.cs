using UnityEngine;

/// <summary>
/// Imobile icon controller.
/// </summary>
public class ImobileIconController : MonoBehaviour
{	
	/// <summary>
	/// The MEDI a_ ID.
	/// </summary>
	public static int MEDIA_ID = 0; //Hard code

	/// <summary>
	/// The SPO t_ ID.
	/// </summary>
	public static int SPOT_ID = 0; //Hard code
	
	/// <summary>
	/// Prepare the advertisement icon.
	/// </summary>
	/// <param name="adIconViewId">Ad icon view identifier.</param>
	/// <param name="iconNumber">Icon number.</param>
	/// <param name="adLayoutWidth">Ad layout width.</param>
	/// <param name="marginTop">Margin top.</param>
	/// <param name="marginLeft">Margin left.</param>
	/// <param name="marginRight">Margin right.</param>
	/// <param name="iconSize">Icon size.</param>
	/// <param name="iconSpace">Icon space.</param>
	/// <param name="titleEnable">If set to <c>true</c> title enable.</param>
	public static void createAdIcon(int adIconViewId, int iconNumber, int adLayoutWidth, int marginTop, int marginLeft, int marginRight, int iconSize, int iconSpace, bool titleEnable) {
		// MEDIA_ID and SPOT_ID are read when this runs, so assign them before the first call.
		AndroidJavaClass clazz = new AndroidJavaClass ("com.garvolio.imoblieiconplugin.IconController");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		// The argument order must match the Java createAdIcon signature: context, media id, spot
		// id, then this method's parameters in their declared order, then the fixed flag.
		clazz.CallStatic ("createAdIcon", context, MEDIA_ID, SPOT_ID, adIconViewId, iconNumber, adLayoutWidth,
			marginTop, marginLeft, marginRight, iconSize, iconSpace, titleEnable, false); //false->ad click toast
	}

	/// <summary>
	/// Enables the ad icon view.
	/// </summary>
	/// <param name="viewId">View identifier.</param>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public static void setIconViewEnabled(int viewId, bool enable){
		AndroidJavaClass clazz = new AndroidJavaClass ("com.garvolio.imoblieiconplugin.IconController");
		AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	
		// Uses the same activity lookup as createAdIcon and forwards the view id and flag to the
		// Java enableAdIcon.
		clazz.CallStatic ("enableAdIcon", context, viewId, enable);
	}
}
