using UnityEngine;

/// <summary>
/// A container's look and sound: the music it plays and the ambient sounds heard inside.
/// </summary>
public class Theme {
	public SFX music;
	public AmbientSound[] ambientSounds;
}
