using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entry of the highscore table; lastResult holds what the last run brought home, table the run's
/// world's entries as the service gave them at the run's start, best first.
/// </summary>
public class Highscore
{
	public static GameResult lastResult;
	public static List<Highscore> table = new List<Highscore>();

	public int pos;
	public string name;
	public int score;

	/// <summary>
	/// The lowest placed entry above score, the next one to pass; null when none is above.
	/// </summary>
	public static Highscore Next(int score)
	{
		Highscore next = null;
		foreach (Highscore h in table)
		{
			if (h.score > score) next = h;
		}
		return next;
	}
}
