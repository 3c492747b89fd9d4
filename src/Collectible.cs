using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A piece of cargo. The list is read once from Data/collectibles.txt (tab-separated: nr, name,
/// description, set, rarity, grid x, grid y); nr equals the position in the list.
/// </summary>
public class Collectible
{
	public int nr;
	public int x, y;
	public string name;
	public string nameNoSlashes;
	public string desc;
	public Texture iconTexture;
	public CargoSet cargoSet;
	public int rarity;
	public bool peek;
	public bool hasScanner;

	static List<Collectible> mList;
	static Texture mUnknownTexture;

	public static List<Collectible> list {
		get {
			if (mList == null) Load();
			return mList;
		}
	}

	public static Texture unknownTexture {
		get {
			if (mUnknownTexture == null) mUnknownTexture = BlankTexture("unknown");
			return mUnknownTexture;
		}
	}

	static void Load() {
		mList = new List<Collectible>();
		foreach (string line in File.ReadAllLines(Application.dataPath + "/collectibles.txt")) {
			if (line.Trim() == string.Empty || line.StartsWith("#")) continue;
			string[] f = line.Split('\t');
			Collectible c = new Collectible();
			c.nr = int.Parse(f[0]);
			c.name = f[1].Trim();
			c.nameNoSlashes = c.name.Replace("/", string.Empty);
			c.desc = f[2].Trim();
			c.cargoSet = (CargoSet)System.Enum.Parse(typeof(CargoSet), f[3].Trim());
			c.rarity = int.Parse(f[4]);
			c.x = int.Parse(f[5]);
			c.y = int.Parse(f[6]);
			c.iconTexture = BlankTexture(c.nameNoSlashes);
			mList.Add(c);
		}
	}

	static Texture2D BlankTexture(string texName) {
		Texture2D t = new Texture2D(24, 24, TextureFormat.ARGB32, false);
		t.name = texName;
		return t;
	}

	public static int GetN() {
		return list.Count;
	}

	public static string CargoSetName(CargoSet s) {
		return Text.Get("CARGOSET_" + s.ToString().ToUpper());
	}

	public static string RarityName(int r) {
		return Text.Get("CARGO_RARITY_" + r);
	}

	/// <summary>
	/// Rarer cargo costs more to send: 5 caps per rarity step.
	/// </summary>
	public int GetCost() {
		return 5 * rarity;
	}
}
