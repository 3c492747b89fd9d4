using UnityEngine;

/// <summary>
/// One ambient sound of a theme, repeated after a random delay between delay_from and delay_to
/// seconds.
/// </summary>
public class AmbientSound {
	public SFX sfx;
	public float delay_from;
	public float delay_to;
}
