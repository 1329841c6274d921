using UnityEngine;

/// <summary>
/// Data manager.
/// </summary>
public class DataManager {
	
	private const string HISCORE_KEY = "hiscore";
	
	/// <summary>
	/// Made on the first GetInstance call. It holds no state of its own; the value lives in
	/// PlayerPrefs.
	/// </summary>
	private static DataManager instance;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static DataManager GetInstance() {
		if(instance == null) {
			instance = new DataManager();
		}
		return instance;
	}
	
	/// <summary>
	/// Gets the hiscore.
	/// </summary>
	public int GetHiscore() {
		// A hiscore that was never saved reads as 0.
		return PlayerPrefs.GetInt(HISCORE_KEY, 0);
	}
	
	/// <summary>
	/// Sets the hiscore.
	/// </summary>
	public void SetHiscore(int hiscore) {
		PlayerPrefs.SetInt(HISCORE_KEY, hiscore);
	}
}
