/*
 * Static helpers used across the game: timed effect spawning, recursive walks over transform
 * trees, value remapping and scoring, localized ordinals, character filters for user text, and
 * splitting one random number into several. Effect hands timed cleanup to CDestroyAfter, which
 * runs as a coroutine on Global.global0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Utils {

	public static GameObject Effect (GameObject pfx, Vector3 pos, float duration) {
		return Effect(pfx, pos, duration, null);
	}

	/// <summary>
	/// Instantiates the prefab at pos with no rotation. When a container object is given, every
	/// Particles component in the copy is initialized with its rotation and gravity strength. A
	/// null prefab returns null, and a negative duration leaves the object alive.
	/// </summary>
	public static GameObject Effect (GameObject pfx, Vector3 pos, float duration, ContainerObject c_ob) {
		if (pfx == null) return null;
		
		GameObject ob = Object.Instantiate(pfx,pos,Quaternion.identity) as GameObject;

		if (c_ob) {
			Particles[] all_p = ob.GetComponentsInChildren<Particles>();
			foreach (Particles p in all_p) {
				p.Init(c_ob.rotationQuat, c_ob.gravityStrength);
			}
		}

		// Utils is not a MonoBehaviour and cannot start coroutines itself, so the coroutine runs
		// on Global.global0.
		if (duration >= 0) Global.global0.StartCoroutine(CDestroyAfter(ob, duration, 0));

		return ob;
	}

	/// <summary>
	/// Waits, then shrinks the object linearly to zero over shrink_duration, one step per fixed
	/// update, then destroys it; e.g. with 2 seconds of shrink and 1 left, the scale is half. The
	/// null checks cover an object destroyed elsewhere meanwhile, and a shrink_duration of 0 skips
	/// the loop.
	/// </summary>
	public static IEnumerator CDestroyAfter (GameObject ob, float duration, float shrink_duration) {
		yield return new WaitForSeconds(duration);
		Vector3 base_scale = Vector3.zero;
		if (ob != null) {
			base_scale = ob.transform.localScale;
		}
		float time_end = Time.time + shrink_duration;
		while (Time.time < time_end && ob != null) {
			ob.transform.localScale = base_scale * ( (time_end-Time.time) / shrink_duration);
			yield return new WaitForFixedUpdate();
		}
		if (ob != null) Object.Destroy(ob);
	}

	/// <summary>
	/// Linear remap of val from [valFrom,valTo] onto [targetFrom,targetTo] without clamping; e.g.
	/// val 5 from 0..10 to 100..200 gives (5*200 + 5*100)/10 = 150. Equal valFrom and valTo divide
	/// by zero, giving infinity or NaN.
	/// </summary>
	public static float TransformValue (float val, float valFrom, float valTo, float targetFrom, float targetTo) {
		return  (((val-valFrom)*targetTo) + ((valTo-val)*targetFrom))
				/ (valTo-valFrom);
	}

	/// <summary>
	/// Destroys children depth-first and then ob itself. The player's transform is left alone
	/// together with its children.
	/// </summary>
	public static void DestroyRecursively (Transform ob) {
		if (ob == null) return;
		if (Global.player != null && ob == Global.player.transform) return;

		// Children are visited from the last index down; Object.Destroy is deferred to the end of
		// the frame, so the child count seen here stays the same during the loop.
		for (int i=ob.GetChildCount()-1; i>=0; i--) {
			DestroyRecursively(ob.GetChild(i));
		}
		Object.Destroy(ob.gameObject);
	}

	/// <summary>
	/// Works in two passes: first it finds the transform in the tree whose non-empty mesh has its
	/// pivot nearest pos, then that mesh's vertex nearest pos in world space. The vertex is
	/// returned in mesh-local space, and sub_transform is what converts it. Distances are squared,
	/// so the 1000000 start is a 1000-unit cutoff, and vertex stays equal to pos if no vertex is
	/// closer.
	/// </summary>
	public static void FindClosestVertex (Vector3 pos, Transform transform, out Vector3 vertex, out Transform sub_transform) {
		float closest_dist = 1000000;
		sub_transform = transform;
		FindClosestMesh(pos, transform, ref closest_dist, ref sub_transform);

		Mesh mesh = sub_transform.GetComponent<MeshFilter>().mesh;
		closest_dist = 1000000;
		vertex = pos;
		foreach (Vector3 v in mesh.vertices) {
			float dist = (sub_transform.TransformPoint(v) - pos).sqrMagnitude;
			if (dist < closest_dist) {
				closest_dist = dist;
				vertex = v;
			}
		}
	}

	private static void FindClosestMesh (Vector3 pos, Transform transform, ref float closest_dist, ref Transform closest_transform) {
		MeshFilter mesh_filter = transform.GetComponent<MeshFilter>();
		if (mesh_filter != null && mesh_filter.mesh.vertexCount > 0) {
			float new_dist = (transform.position - pos).sqrMagnitude;
			if (new_dist < closest_dist) {
				closest_dist = new_dist;
				closest_transform = transform;
			}
		}
		foreach (Transform t in transform) {
			FindClosestMesh(pos, t, ref closest_dist, ref closest_transform);
		}
	}

	/// <summary>
	/// Value of one hexadecimal digit in either case, e.g. 'b' gives 98-87 = 11; any other
	/// character returns 0.
	/// </summary>
	public static int HexToInt (char h) {
		int x = h;
		if (x >= 48 && x <= 57) return x-48; // 0..9
		if (x >= 65 && x <= 70) return x-55; // A..F
		if (x >= 97 && x <= 102) return x-87; // a..f

		return 0;
	}

	/// <summary>
	/// Localized ordinal text: fixed keys for 1 to 3, and for every other number, including 0 and
	/// negatives, a template key filled with the number.
	/// </summary>
	public static string Nth (int i) {
		switch (i) {
			case 1: return Text.Get("HUD_1ST");
			case 2: return Text.Get("HUD_2ND");
			case 3: return Text.Get("HUD_3RD");
			default: return Text.Get("HUD_NTH", i.ToString());
		}
	}

	/// <summary>
	/// Checks t's direct children before descending into each child's subtree in order, so a
	/// shallower match wins; a null start returns null.
	/// </summary>
	public static Transform FindRecursive (Transform t, string name) {
		if (t == null) return null;

		Transform find = t.Find(name);
		if (find != null) return find;

		foreach (Transform child in t) {
			find = FindRecursive(child, name);
			if (find != null) return find;
		}
		return null;
	}

	/// <summary>
	/// Records each MeshRenderer in the subtree with its material, parent before children; reading
	/// .material gives each renderer its own material instance.
	/// </summary>
	public static void StoreMaterialRecursive (ref List<RendererMaterialPair> list_mat, Transform t) {
		MeshRenderer r = t.gameObject.GetComponent<MeshRenderer>();
		RendererMaterialPair rmp = new RendererMaterialPair();
		if (r != null) {
			rmp.r = r;
			rmp.m = rmp.r.material;
			list_mat.Add(rmp);
		}
		foreach (Transform child in t) {
			StoreMaterialRecursive(ref list_mat, child);
		}
	}

	/// <summary>
	/// Each cargo is worth 100 points, e.g. 3 cargo gives 300.
	/// </summary>
	public static int CargoToScore (int n_cargo) {
		return n_cargo * 100;
	}

	/// <summary>
	/// Each spawner is worth 5 points, e.g. 4 spawners give 20.
	/// </summary>
	public static int SpawnersToScore (int n_spawners) {
		return n_spawners * 5;
	}

	/// <summary>
	/// Replaces the [CUR_WEAPON] code with the name of the player's weapon in slot 0; text without
	/// the code comes back unchanged, and Global.player is not touched.
	/// </summary>
	public static string FillCodes (string str) {
		if (str.Contains("[CUR_WEAPON]")) {
			str = str.Replace("[CUR_WEAPON]", Gun.GetWeaponName(Global.player.GetCurrentWeapon(0).resourceType));
		}

		return str;
	}

	/// <summary>
	/// Time.deltaTime is zero while time is paused, so the average frame time since startup is used
	/// instead; e.g. 10 seconds over 600 frames gives about 0.0167.
	/// </summary>
	public static float GetDeltaTime () {
		float delta = Time.deltaTime;
		if (delta == 0) delta = Time.realtimeSinceStartup / Time.frameCount;
		return delta;
	}

	/// <summary>
	/// Lowercases, then keeps only ASCII letters, digits and the listed punctuation, dropping
	/// spaces and every other character; e.g. "Bob Smith!" gives "bobsmith!".
	/// </summary>
	public static string FilterPlayerName (string name) {
		name = name.ToLower();
		string filter = string.Empty;
		string other_allowed = "`!%()-_=+[];:\"',./?";
		for (int i=0; i<name.Length; i++) {
			char f = name[i];
			if ( (f >= 'a' && f <= 'z') // lowercase
				|| (f >= 'A' && f <= 'Z') // uppercase
				|| (f >= '0' && f <= '9') // numeric
				|| (other_allowed.IndexOf(f) >= 0) // special chars
				) {
				filter += name[i];
			}
		}
		return filter;
	}

	public static string FilterEmail (string name) {
		name = name.ToLower();
		string filter = string.Empty;
		string other_allowed = "!#$%&'*+-/=?^_`{|}~@.";
		for (int i=0; i<name.Length; i++) {
			char f = name[i];
			if ( (f >= 'a' && f <= 'z') // lowercase
				|| (f >= 'A' && f <= 'Z') // uppercase
				|| (f >= '0' && f <= '9') // numeric
				|| (other_allowed.IndexOf(f) >= 0) // special chars
				) {
				filter += name[i];
			}
		}
		return filter;
	}

	/// <summary>
	/// Uppercases, then keeps letters, digits and the characters - ! ? . /; e.g. "sector 7b"
	/// becomes "SECTOR7B".
	/// </summary>
	public static string FilterSectorName (string name) {
		name = name.ToUpper();
		string filter = string.Empty;
		for (int i=0; i<name.Length; i++) {
			char f = name[i];
			if ( (f >= 'a' && f <= 'z') // lowercase
				|| (f >= 'A' && f <= 'Z') // uppercase
				|| (f >= '0' && f <= '9') // numeric
				|| f == '-' || f == '!' || f == '?' || f == '.' || f == '/'
				) {
				filter += name[i];
			}
		}
		return filter;
	}

	// Splits the passed float value into a deterministic number of [0..1] floats
	public static float[] SplitRndValue (float r, int n) {
		if (n > 8) {
			Debug.LogWarning("Warning: SplitRndValue doesn't work well with more than 8 values");
		}
		float[] split = new float[n];
		double rr = r;
		for (int i=0; i<n; i++) {
			rr *= 13;
			split[i] = (float)(rr % 1);
		}
		return split;
	}
}
