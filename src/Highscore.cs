using UnityEngine;

/// <summary>
/// An entry of the highscore table; lastResult holds what the last run brought home.
/// </summary>
public class Highscore
{
	public static GameResult lastResult;

	public int pos;
	public string name;
	public int score;
}
