/*
 * Three-way requirement: dont_care at zero, yes, or specifically_not.
 */
using UnityEngine;

public enum DecoNeed {
	dont_care = 0,
	yes = 10,
	specifically_not = 20
}
