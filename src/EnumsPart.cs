/*
 * Pairs a Unity Renderer with a Material and lists numbered preblock kinds grouped by tens.
 */
using UnityEngine;

public struct RendererMaterialPair
{
	public Renderer r;
	public Material m;
}

public enum PreblockType
{
	none,
	collectible_and_monster1 = 10,
	collectible_and_monster2 = 11,
	explosive_closet = 20,
	collectible_under_fire = 30,
	cells = 40,
	cell1 = 41,
	cell2 = 42,
	hallway_under_fire = 50
}
