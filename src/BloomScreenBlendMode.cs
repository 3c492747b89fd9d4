/*
 * Two blend modes for a bloom effect, stored as int: Screen and Add.
 */
using UnityEngine;
public enum BloomScreenBlendMode : int
{
	Screen = 0,
	Add = 1,
}
