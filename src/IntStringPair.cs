/*
 * Small pair holders and comparers that sort lists by their integer field, plus a weighted random
 * pick. ObjectIntPair.Pick treats each integer as a relative chance and walks a running total to
 * find the entry the roll lands in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// Integer/string pair object and comparer
public class IntStringPair {
	public int i;
	public string str;
	
	public IntStringPair (int _i, string _str) {
		i = _i;
		str = _str;
	}
}

/// <summary>
/// Orders ascending by the integer only; the strings are ignored, so pairs with equal integers
/// compare as equal.
/// </summary>
public class IntStringPairComparer : Comparer<IntStringPair> {
	
	public override int Compare (IntStringPair p1, IntStringPair p2) {
		return p1.i.CompareTo(p2.i);
	}
}

/// Integer/Object pair object, comparer and random pick
public class ObjectIntPair {
	public int i;
	public object ob;
	
	public ObjectIntPair (object _ob, int _i) {
		i = _i;
		ob = _ob;
	}
	
	/// <summary>
	/// Sums the weights, draws rnd in [0,total) through Rnd in the requested mode, and returns the
	/// first entry whose running total exceeds it; e.g. weights 2 and 3 give total 5, so rolls 0-1
	/// pick the first and 2-4 the second. Zero-weight entries are never picked, and an empty list
	/// or all-zero weights returns null.
	/// </summary>
	public static object Pick (List<ObjectIntPair> list, bool seeded) {
		int total_chance = 0;
		for (int i=0; i<list.Count; i++) {
			total_chance += list[i].i;
		}
		int rnd = Rnd.Range(0, total_chance, seeded);
		int accu = 0;
		for (int i=0; i<list.Count; i++) {
			accu += list[i].i;
			if (accu > rnd) {
				return list[i].ob;
			}
		}
		return null;
	}
}

/// Pair consisting of two ints and a ResourceObject
public class ResourceIntInt {
	public int i1, i2;
	public ResourceObject res;
	
	public ResourceIntInt (ResourceObject _res, int _i1, int _i2) {
		i1 = _i1;
		i2 = _i2;
		res = _res;
	}
}

/// Sorts the list of object/integer pairs based on integer
public class ObjectIntPairComparer : Comparer<ObjectIntPair> {

	private bool reverse;

	public ObjectIntPairComparer () {
	}
	public ObjectIntPairComparer (bool _reverse) {
		reverse = _reverse;
	}
	
	/// <summary>
	/// With reverse set, the operands swap and the sort becomes descending.
	/// </summary>
	public override int Compare (ObjectIntPair p1, ObjectIntPair p2) {
		if (reverse) return p2.i.CompareTo(p1.i);
		return p1.i.CompareTo(p2.i);
	}
}
