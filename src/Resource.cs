using UnityEngine;

/// <summary>
/// Loads prefabs from Resources and spawns ResourceObjects (prefab "Objects/" + name) into a
/// container's content.
/// </summary>
public static class Resource {
	public static GameObject Load(string path) {
		return Resources.Load(path) as GameObject;
	}

	/// <summary>
	/// x and y count tiles from the container's origin, in its local frame.
	/// </summary>
	public static GameObject Spawn(Container c, float x, float y, ResourceObject ro, bool seeded) {
		return Spawn(c, x, y, ro, seeded, false);
	}

	public static GameObject Spawn(Container c, float x, float y, ResourceObject ro, bool seeded, bool doomed) {
		Vector3 pos = new Vector3(x, y, 0);
		if (c != null) pos = c.transform.TransformPoint(new Vector3(x * c.tileWidth, y * c.tileHeight, 0));
		return Spawn(c, pos, ro, seeded, doomed);
	}

	/// <summary>
	/// pos is in world space. A *_random member becomes one concrete member, and cargo_random a
	/// piece of the run's cargo, drawn seeded when seeded is set; postcard_filled_rnd holds a card
	/// another player filled, when the online service has one. The flag (doomed) marks the spawned
	/// object's interactives to go after the player's first touch or use.
	/// </summary>
	public static GameObject Spawn(Container c, Vector3 pos, ResourceObject ro, bool seeded, bool doomed) {
		ResourceObject r = Resolve(ro, seeded);
		GameObject go = Object.Instantiate(Load("Objects/" + r), pos, c != null ? c.transform.rotation : Quaternion.identity) as GameObject;
		go.name = r.ToString();
		ContainerObject cob = go.GetComponent<ContainerObject>();
		if (cob == null) cob = go.AddComponent<ContainerObject>();
		cob.InitContainer(c);
		foreach (Interactive io in go.GetComponentsInChildren<Interactive>()) io.doomed = doomed;
		if (ro == ResourceObject.cargo_random) go.GetComponent<Pickup>().collectible = Cargo.available[Rnd.Range(0, Cargo.available.Count, seeded)];
		if (ro == ResourceObject.postcard_filled_rnd && !Global.local) go.GetComponent<Pickup>().postcard = Postcard.GetRandomFilled();
		return go;
	}

	static ResourceObject[] mutantSpawners = {
		ResourceObject.spawner_mutant_small, ResourceObject.spawner_mutant_fast, ResourceObject.spawner_mutant_normal, ResourceObject.spawner_mutant_improved,
		ResourceObject.spawner_mutant_explosive, ResourceObject.spawner_mutant_big, ResourceObject.spawner_mutant_tank
	};

	static ResourceObject Resolve(ResourceObject ro, bool seeded) {
		// A spawner_mutant_*_rnd member stands for its spawner, in the same order.
		if (ro >= ResourceObject.spawner_mutant_small_rnd && ro <= ResourceObject.spawner_mutant_tank_rnd) return mutantSpawners[ro - ResourceObject.spawner_mutant_small_rnd];
		ResourceObject[] choices = null;
		switch (ro) {
		case ResourceObject.weapon_random:
			choices = new ResourceObject[] { ResourceObject.weapon_blaster, ResourceObject.weapon_nailgun, ResourceObject.weapon_sixshooter, ResourceObject.weapon_hailgun, ResourceObject.weapon_mines };
			break;
		case ResourceObject.ammo_random:
			choices = new ResourceObject[] { ResourceObject.ammo_bullets, ResourceObject.ammo_nails, ResourceObject.ammo_shells, ResourceObject.ammo_mines };
			break;
		case ResourceObject.spawner_ammo_random:
			choices = new ResourceObject[] { ResourceObject.spawner_bullets, ResourceObject.spawner_nails, ResourceObject.spawner_shells, ResourceObject.spawner_mines };
			break;
		}
		return choices == null ? ro : choices[Rnd.Range(0, choices.Length, seeded)];
	}
}
