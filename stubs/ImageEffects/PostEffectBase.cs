using UnityEngine;

/// <summary>
/// Stand-in for the renderer's image-effect base class: makes the material an effect draws with.
/// </summary>
public class PostEffectBase : MonoBehaviour
{
	protected Material CheckShaderAndCreateMaterial(Shader s, Material m) {
		if (s == null) {
			Debug.Log("Missing shader in " + ToString());
			enabled = false;
			return null;
		}
		if (m != null && m.shader == s) return m;
		m = new Material(s);
		m.hideFlags = HideFlags.DontSave;
		return m;
	}
}
