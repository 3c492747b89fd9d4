using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders containers nearest to the player first.
/// </summary>
public class ContainerPlayerDistComparer : IComparer<Container> {
	public int Compare(Container a, Container b) {
		return a.playerDist.CompareTo(b.playerDist);
	}
}
