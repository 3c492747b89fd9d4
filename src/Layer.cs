/*
 * Helpers over the LC layer codes: build a bitmask with one bit per layer, and check whether a
 * code is among a given set.
 */
using UnityEngine;

public class Layer {

	/// <summary>
	/// E.g. Mask(LC.platform, LC.hull) sets bits 8 and 9, giving 768; no codes give 0.
	/// </summary>
	public static int Mask (params LC[] codes) {
		int mask = 0;
		foreach (LC code in codes) {
			mask |= 1 << ((int)code);
		}
		return mask;
	}

	/// <summary>
	/// Casts a raw layer int to LC so it can be compared with the codes.
	/// </summary>
	public static bool IsOneOf (int code, params LC[] codes) {
		return IsOneOf((LC)code, codes);
	}
	
	public static bool IsOneOf (LC code, params LC[] codes) {
		foreach (LC LC_code in codes) {
			if (LC_code == code) return true;
		}
		return false;
	}
}
