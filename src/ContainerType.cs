/*
 * Container kinds; normal, at zero, is the default value.
 */
using UnityEngine;

public enum ContainerType {
	normal = 0,
	home = 10,
	treasure = 20,
	sector_pass = 40
}
