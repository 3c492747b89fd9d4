using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress kept between runs: the collectibles that have a scanner installed, and the promotions
/// that the cargo found has reached.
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

	/// <summary>
	/// The promotions that the service's cargo list has reached apply: at the start, and at the last
	/// result screen.
	/// </summary>
	public static void ApplyPromotions() {
		int found = 0;
		foreach (ObjectIntPair op in Database.cargoList) {
			if (op.i > -1) found++;
		}
		foreach (UpgradeMeta m in UpgradesMeta.upgrades.Values) {
			if (!m.unlocked && found >= m.needed) m.Buy();
		}
	}
}
