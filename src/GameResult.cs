using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outcome of a run: the cargo brought home, and whether a pass was found.
/// </summary>
public class GameResult
{
	public List<Collectible> newCargo = new List<Collectible>();
	public bool passFound;
}
