/*
 * Surfaces a decoration attaches to, or none at zero.
 */
using UnityEngine;

public enum DecoAttachment {
	none = 0,
	floor = 10,
	left = 20,
	right = 30,
	ceiling = 40
}
