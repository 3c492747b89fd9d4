using UnityEngine;

/// <summary>
/// Stand-in for the renderer's vignetting image effect: the settings the camera drives.
/// </summary>
public class Vignetting : MonoBehaviour
{
	public float intensity;
	public float chromaticAberration;
	public float blur;
	public float blurSpread;
}
