/*
 * Holds the single play, pause or over state as static data. PlayNomal's spawners and
 * Character.land read it. Before any setter runs, the field holds Play, the enum's first value.
 */
using UnityEngine;

public static class GameMaster {
	public enum GameStatusType{
		Play,
		Pause,
		Over
	}
	
	//状態
	public static GameStatusType GameStatus;
	
	public static void GameStart(){
		GameStatus = GameStatusType.Play;
	}
	public static void GamePause(){
		GameStatus = GameStatusType.Pause;
	}
	public static void GameOver(){
		GameStatus = GameStatusType.Over;
	}
	
	public static bool IsPause(){
		return (GameStatusType.Pause == GameStatus);
	}
	public static bool IsPlay(){
		return (GameStatusType.Play == GameStatus);
	}
	public static bool IsGameOver(){
		return (GameStatusType.Over == GameStatus);
	}
}
