/*
 * Menu sound triggers: none, clicked or over.
 */
using UnityEngine;

public enum MenuSoundType {
	none = 0,
	clicked = 1,
	over = 2
}
