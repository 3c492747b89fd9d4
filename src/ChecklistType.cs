/*
 * Checklist steps in tens, from none through end.
 */
using UnityEngine;

public enum ChecklistType {
	none = 0,
	bedroom = 10,
	home_tour = 20,
	shoot = 30,
	container1 = 40,
	back_home = 50,
	container2 = 60,
	container3 = 70,
	end = 80
}
