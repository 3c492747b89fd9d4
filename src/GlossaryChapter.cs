/*
 * Glossary chapters spaced by ten, with none at zero.
 */
using UnityEngine;

public enum GlossaryChapter {
	none = 0,
	basics = 10,
	enemies = 20,
	weapons = 30
}
