/*
 * Wraps UnityEngine.Random with two modes that share the one global generator: seeded mode,
 * reproducible from a base seed plus an index, and unseeded mode for ordinary randomness.
 * SetSeeded saves a fresh random seed to resume from and reseeds with baseSeed plus the index.
 * SetUnseeded restores that saved seed. Each accessor asserts the current mode, so callers must
 * wrap seeded draws in SetSeeded and SetUnseeded and, in between, use the S-prefixed or
 * seeded=true variants.
 */
using UnityEngine;

public class Rnd {

	private static bool seeded = false;
	/// <summary>
	/// Starting seed for unseeded mode, taken from the game time scaled by 10000 when the static
	/// fields are set up.
	/// </summary>
	private static int rndSeed = (int)(Time.time*10000f);
	private static int baseSeed = 0;

	/// <summary>
	/// Empty text picks a random base seed below 0.9 of int.MaxValue. Other text is folded in base
	/// 90 after subtracting 90 from each char code, and the running value is moved into total once
	/// it passes int.MaxValue/10800. The sum is then multiplied by 100; e.g. "ab" gives 7, then
	/// 7*90+8 = 638, so baseSeed 63800.
	/// </summary>
	public static void SetBaseSeed (string txt) {
		if (txt == string.Empty) {
			baseSeed = (int) (Rnd.value * .9F * int.MaxValue);
		} else {
			int letter_mult = 90;
			int counter = 0;
			int total = 0;
			for (int i=0; i<txt.Length; i++) {
				counter = counter * letter_mult + (txt[i] - letter_mult);
				if (counter > int.MaxValue / (120 * letter_mult)) {
					total += counter;
					counter = 0;
				}
			}
			baseSeed = (total + counter) * 100;
		}
	}

	public static void SetSeeded (int seedIndex) {
		// A fresh unseeded value is saved before switching, so SetUnseeded later resumes from a
		// new random state; this draw runs through value and logs an assert if the mode is already
		// seeded.
		rndSeed = (int) (Rnd.value * int.MaxValue);

		if (seeded) {
			Debug.LogWarning("SetSeeded(): is already the case!");
		}
		seeded = true;
		// The same base seed and index always reseed the generator the same way, so the seeded
		// draws that follow repeat.
		Random.seed = baseSeed + seedIndex;
	}

	public static void SetUnseeded () {
		if (!seeded) {
			Debug.LogWarning("SetUnseeded(): is already the case!");
		}
		seeded = false;
		Random.seed = rndSeed;
	}



	/// <summary>
	/// A failed check only logs an error; execution continues.
	/// </summary>
	static void Assert (bool thing, string error) {
		if (!thing) Debug.LogError("[ASSERT] " + error);
	}

	static void AssertSeeded () {
		Assert(seeded, "Trying to get a seeded random value while not in seeded mode!");
	}

	static void AssertUnseeded () {
		Assert(!seeded, "Trying to get an unseeded random value while in seeded mode!");
	}

	public static float value { get {
		AssertUnseeded();
		return Random.value;
	}}

	public static float sValue { get {
		AssertSeeded();
		return Random.value;
	}}

	/// <summary>
	/// Dispatches on the flag to the seeded or unseeded accessor, so the flag must match the
	/// current mode.
	/// </summary>
	public static float Value (bool seeded) {
		return (seeded) ? sValue : value;
	}


	public static float Range (float r1, float r2) {
		AssertUnseeded();
		return Random.Range(r1, r2);
	}
	
	public static float SRange (float r1, float r2) {
		AssertSeeded();
		return Random.Range(r1, r2);
	}
	
	public static float Range (float r1, float r2, bool seeded) {
		return (seeded) ? SRange(r1, r2) : Range(r1, r2);
	}
	
	/// <summary>
	/// Integer ranges exclude r2, while the float overloads can return it.
	/// </summary>
	public static int Range (int r1, int r2) {
		AssertUnseeded();
		return Random.Range(r1, r2);
	}
	
	public static int SRange (int r1, int r2) {
		AssertSeeded();
		return Random.Range(r1, r2);
	}
	
	public static int Range (int r1, int r2, bool seeded) {
		return (seeded) ? SRange(r1, r2) : Range(r1, r2);
	}

	public static Vector3 insideUnitSphere { get {
		AssertUnseeded();
		return Random.insideUnitSphere;
	}}

	/// <summary>
	/// Picks a uniform point inside the container's local bounds and converts it to world space; a
	/// null container yields the origin.
	/// </summary>
	public static Vector2 SContainerPos (Container c) {
		AssertSeeded();
		if (c == null) return Vector2.zero;
		Bounds2 boundsInContainer = c.GetLocalBounds();
		Vector2 localPos = Vector2.zero;
		localPos.x = Random.Range(boundsInContainer.min.x, boundsInContainer.max.x);
		localPos.y = Random.Range(boundsInContainer.min.y, boundsInContainer.max.y);
		return c.transform.TransformPoint(localPos);
	}

	/// <summary>
	/// Unseeded counterpart of SContainerPos.
	/// </summary>
	public static Vector2 containerPos (Container c) {
		AssertUnseeded();
		Bounds2 boundsInContainer = c.GetLocalBounds();
		Vector2 localPos = Vector2.zero;
		localPos.x = Random.Range(boundsInContainer.min.x, boundsInContainer.max.x);
		localPos.y = Random.Range(boundsInContainer.min.y, boundsInContainer.max.y);
		return c.transform.TransformPoint(localPos);
	}

}
