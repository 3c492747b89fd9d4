/*
 * Levels of online blocking: none, online or all.
 */
using UnityEngine;

public enum OnlineBlock {
	none = 0,
	online = 1,
	all = 2
}
