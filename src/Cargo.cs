/*
 * Keeps the run's collectibles and divides a cargo space into six equal boxes laid out two across
 * and three deep. Each box is bound to one collectible. Init must run before Add, which routes a
 * collectible to the box bound to the same number.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cargo {
	private static CargoArea[] areas;
	/// <summary>
	/// The run's cargo: what the world's containers hold.
	/// </summary>
	public static List<Collectible> available;
	
	public static void Init(List<Collectible> collectibles) {
		available = collectibles;
		areas = new CargoArea[6];
		
		float min_x = 0.97f;
		float max_x = 11.37f;
		float min_z = 2.8f;
		float max_z = 13.4f;
		float y = 0.97f;
		
		// wx = (11.37 - 0.97) / 2 = 5.2 and wz = (13.4 - 2.8) / 3, about 3.53. The boxes are wx
		// wide and tall, and areas 0 and 1 form the row at the highest z.
		float wx = (max_x - min_x) / 2f;
		float wz = (max_z - min_z) / 3f;
		
		Vector3 size = new Vector3(wx, wx, wz);
		
		areas[0] = new CargoArea(0, new Bounds(new Vector3(min_x + wx * 0.5f, y + wx * 0.5f, min_z + wz * 2.5f), size));
		areas[1] = new CargoArea(1, new Bounds(new Vector3(min_x + wx * 1.5f, y + wx * 0.5f, min_z + wz * 2.5f), size));
		areas[2] = new CargoArea(2, new Bounds(new Vector3(min_x + wx * 0.5f, y + wx * 0.5f, min_z + wz * 1.5f), size));
		areas[3] = new CargoArea(3, new Bounds(new Vector3(min_x + wx * 1.5f, y + wx * 0.5f, min_z + wz * 1.5f), size));
		areas[4] = new CargoArea(4, new Bounds(new Vector3(min_x + wx * 0.5f, y + wx * 0.5f, min_z + wz * 0.5f), size));
		areas[5] = new CargoArea(5, new Bounds(new Vector3(min_x + wx * 1.5f, y + wx * 0.5f, min_z + wz * 0.5f), size));
		
		if (collectibles.Count != 6 && Global.gameMode != GameMode.journey) Debug.LogError("Available collectibles should be 6");
		
		// Collectibles 0 to 5 are bound to areas 0 to 5 in order.
		for (int i = 0; i < 6; i++) {
			areas[i].SetCollectible(collectibles[i]);
		}
	}
	
	public static void Add(Collectible coll) {
		CargoArea fit = areas[0];
		
		for (int i = 0; i < 6; i++) {
			// The last matching area wins; if no area matches, area 0 is used.
			if (areas[i].collectibleNr == coll.nr) fit = areas[i];
		}
		
		fit.Add(coll);
	}
}
