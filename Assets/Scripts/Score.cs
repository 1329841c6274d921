/// <summary>
/// Score.
/// </summary>
public static class Score
{
	public static int stage;
	public static int score;
	
	/// <summary>
	/// Resets the stage and the score.
	/// </summary>
	public static void Init() {
		// Call this before a new run, because both static values outlive scene loads.
		stage = 0;
		score = 0;
	}
}
