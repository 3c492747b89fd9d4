using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outcome of a run: the cargo found for the first time, whether a pass was found, the score.
/// </summary>
public class GameResult
{
	public List<Collectible> newCargo = new List<Collectible>();
	public bool passFound;
	public int score;
}
