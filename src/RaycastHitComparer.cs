/*
 * Sorts raycast hits nearest first by straight-line distance from a source point fixed at
 * construction.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaycastHitComparer : Comparer<RaycastHit> {

	private Vector3 source;
	

	public RaycastHitComparer (Vector3 _source) {
		source = _source;
	}

	public override int Compare (RaycastHit h1, RaycastHit h2) {
		float dist1 = (h1.point - source).magnitude;
		float dist2 = (h2.point - source).magnitude;
		return dist1.CompareTo(dist2);
	}
}
