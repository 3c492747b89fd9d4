/*
 * Gives the renderer one random material from materials at start.
 */
using UnityEngine;

public class RandomMat : MonoBehaviour {
	public Material[] materials;

	void Start () {
		if(renderer != null && materials.Length > 0)
			renderer.material = materials[Rnd.Range(0, materials.Length)];
	}
}
