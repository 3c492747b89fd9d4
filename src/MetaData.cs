using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress kept between runs: the collectibles that have a scanner installed.
/// </summary>
public static class MetaData
{
	public static List<Collectible> scanners = new List<Collectible>();

	public static void SetScanners(List<Collectible> list) {
		scanners = new List<Collectible>(list);
		foreach (Collectible c in Collectible.list) {
			c.hasScanner = scanners.Contains(c);
		}
	}
}
