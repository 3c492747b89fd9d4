/*
 * Ground kinds: none, soft or solid, spaced by ten.
 */
using UnityEngine;

public enum GroundType {
	none = 0,
	soft = 10,
	solid = 20
}
